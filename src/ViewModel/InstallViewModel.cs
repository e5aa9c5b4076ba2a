/*
 * Backs the install panel. It checks free space on the target drive before starting the install,
 * and it can open the license window or move to the options panel. The space check shows an error
 * window and aborts only when it succeeds and finds too little room; any exception during the
 * check lets the install go ahead.
 */
using System;
using CamtasiaBA.DataTypes;
using System.IO;
using System.Windows;
using System.Windows.Input;
using CamtasiaBA.Localization;
using WPFCommonViewModel.Command;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Properties;
using NeverTranslateNS;

namespace CamtasiaBA.ViewModel
{
    public class InstallViewModel : PanelViewModelBase
    {
        private ICommand _installCommand;
        private ICommand _openLicenseCommand;
        private ICommand _navigateOptionsCommand;

        /// <summary>
        /// This margin is added on top of whatever size the bootstrapper reports.
        /// </summary>
        private const long DEFAULT_REQUIRED_DISKSPACE = 750L * 1024L * 1024L;   //750 MB

        long lRequiredFreeSpace;

        public InstallViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
            // This starting value is what remains if GetInstallationSize leaves the ref argument
            // untouched.
            lRequiredFreeSpace = 500L * 1024L * 1024L;
        }

        void Install()
        {
            string s = _bootstrapper.GetInstallDir();
            // The drive is the first character of the install directory. For example, "D:\Apps"
            // gives "D"; an empty directory string falls back to "C".
            string drive = (s.Length > 0) ? s.Substring(0, 1) : NeverTranslateClass.NeverTranslate("C");

            // Any exception thrown inside this block is swallowed by the empty catch, which skips
            // the space check and carries on to Install.
            try
            {
                DriveInfo driveInfo = new DriveInfo(drive);

                _bootstrapper.GetInstallationSize(ref lRequiredFreeSpace);
                // For example, a reported size of 400 MB becomes 400 + 750 = 1150 MB, which is
                // compared in bytes against the drive's available free space.
                lRequiredFreeSpace += DEFAULT_REQUIRED_DISKSPACE;
                //Check free space on drive being installed to
                //Show error if not enough free space
                if (driveInfo.AvailableFreeSpace < lRequiredFreeSpace)
                {
                    // Integer division truncates both figures to whole megabytes for the message
                    // only; the comparison above uses exact bytes.
                    long lReqMB = lRequiredFreeSpace / 1024 / 1024;
                    long lSpaceMB = driveInfo.AvailableFreeSpace / 1024 / 1024;
                    ErrorMsgWindow errorMessage = new ErrorMsgWindow(String.Format(CamtasiaBA.Properties.Resources.InstallDialog_NotEnoughDiskSpace, lReqMB.ToString(), lSpaceMB.ToString()));
                    errorMessage.ShowDialog();

                    return;
                }
            }
            catch { }

            _bootstrapper.Install();
        }
        public ICommand InstallCommand
        {
            get { return _installCommand ?? (_installCommand = new RelayCommand(() => Install(), () => true)); }
        }

        void OpenLicense()
        {
            EulaWindow eula = new EulaWindow();
            eula.ShowDialog();
        }
        public ICommand OpenLicenseCommand
        {
            get { return _openLicenseCommand ?? (_openLicenseCommand = new RelayCommand(() => OpenLicense(), () => true)); }
        }

        void NavigateOptions()
        {
            _installStateSwitcher.SetInstallState(InstallState.Options);
        }
        public ICommand NavigateOptionsCommand
        {
            get { return _navigateOptionsCommand ?? (_navigateOptionsCommand = new RelayCommand(() => NavigateOptions(), () => true)); }
        }

    }
}
