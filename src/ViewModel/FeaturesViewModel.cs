/*
 * Decides whether the PPT add-in option is offered and preselected. It combines three inputs:
 * whether the host program is installed, the bootstrapper's feature flag, and the edition
 * constant. The properties that depend on these inputs only hold meaningful values after
 * Initialize has run.
 */
using CamtasiaBA.Interfaces;
using WPFCommonViewModel.ViewModel;
using EditionConstantsCS;

namespace CamtasiaBA.ViewModel
{
    public class FeaturesViewModel : ViewModelBase
    {
        private ICamtasiaBootstrapperApplication _bootstrapper;
        private bool _isPowerPointInstalled;
        private bool _shouldInstallPPTAddin;
        public FeaturesViewModel(ICamtasiaBootstrapperApplication bootstrapper)
        {
            _bootstrapper = bootstrapper;
        }

        /// <summary>
        /// This must run before the view reads the derived flags. ShouldEnableCheckbox and
        /// ShouldShowNotInstalledMessage are computed, so they are raised explicitly here.
        /// </summary>
        public void Initialize()
        {
            IsPowerPointInstalled = PowerPointUtil.IsPPTInstalled();
            // The add-in is preselected only when all three checks hold. For example, if the host
            // is installed but IsPowerPointFeatureEnabled returns false, the result is false.
            ShouldInstallPPTAddin = IsPowerPointInstalled
                && _bootstrapper.IsPowerPointFeatureEnabled()
                && EditionConstants.IsPPTAddinAvailable;
            OnPropertyChanged(() => ShouldEnableCheckbox);
            OnPropertyChanged(() => ShouldShowNotInstalledMessage);
        }

        public bool IsPowerPointInstalled
        {
            get { return _isPowerPointInstalled; }
            set { SetProperty(ref _isPowerPointInstalled, value, () => IsPowerPointInstalled); }
        }
        public bool ShouldInstallPPTAddin
        {
            get { return _shouldInstallPPTAddin; }
            set { SetProperty(ref _shouldInstallPPTAddin, value, () => ShouldInstallPPTAddin); }
        }

        /// <summary>
        /// This and ShouldShowNotInstalledMessage are never true together, and both are false
        /// whenever IsPPTAddinAvailable is false.
        /// </summary>
        public bool ShouldEnableCheckbox
        {
            get { return EditionConstants.IsPPTAddinAvailable && IsPowerPointInstalled; }
        }

        public bool ShouldShowNotInstalledMessage
        {
            get { return EditionConstants.IsPPTAddinAvailable && !IsPowerPointInstalled; }
        }

    }
}
