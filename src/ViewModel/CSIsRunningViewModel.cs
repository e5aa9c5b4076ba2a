/*
 * Holds which running applications are blocking setup, as a flags value, and turns that value into
 * the body text that the in-use panel shows.
 */
using CamtasiaBA.DataTypes;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Properties;

namespace CamtasiaBA.ViewModel
{
    public class CSIsRunningViewModel : PanelViewModelBase
    {
        private RunningApplication _eBlockingApplications;

        public CSIsRunningViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
        }

        public RunningApplication BlockingApplications
        {
            get { return _eBlockingApplications; }
            set
            {
                SetProperty(ref _eBlockingApplications, value, () => BlockingApplications);
                // CSRunningText is derived, so it must be raised together with the flags.
                OnPropertyChanged(() => CSRunningText);
            }
        }

        public string CSRunningText
        {
            get
            {
                // Only the PPTAddin bit is tested. A value with that bit set, alone or combined
                // with other flags, picks the add-in text. Any other value, including no flags at
                // all, falls back to the general in-use text.
                if ((BlockingApplications & RunningApplication.PPTAddin) == RunningApplication.PPTAddin)
                {
                    return Resources.PPTAddinInUseDialog_BodyTextBlock;
                }
                return Resources.CamtasiaInUseDialog_BodyTextBlock;
            }
        }
    }
}
