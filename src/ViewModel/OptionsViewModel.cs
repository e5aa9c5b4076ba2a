/*
 * Backs the options panel. Initialize copies the bootstrapper's current settings into bindable
 * properties, the user edits them here, and NavigateInstall writes them all back before switching
 * to the install panel. Edits stay only in this view model until that write-back runs.
 */
using CamtasiaBA.DataTypes;
using WPFCommonViewModel.Command;
using System.Windows.Input;
using System.Windows.Forms;
using CamtasiaBA.Interfaces;

namespace CamtasiaBA.ViewModel
{
    public class OptionsViewModel : PanelViewModelBase
    {
        bool _startCamtasia;
        /// <summary>
        /// These true defaults apply only until Initialize overwrites them with the bootstrapper's
        /// values.
        /// </summary>
        bool _createDesktopShortcut = true;
        bool _installDefaultLibrary = true;
        string _installLocation;
        FeaturesViewModel _featuresVM;

        public OptionsViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
            FeaturesVM = new FeaturesViewModel(bootstrapper);
        }

        /// <summary>
        /// FeaturesVM is initialized first so that its add-in flags are ready alongside the general
        /// options.
        /// </summary>
        public override void Initialize()
        {
            FeaturesVM.Initialize();

            InstallLocation = _bootstrapper.GetInstallDir();
            StartCamtasia = _bootstrapper.GetStartCamtasia();
            CreateDesktopShortcut = _bootstrapper.GetCreateDesktopShortcut();
            InstallDefaultLibrary = _bootstrapper.GetInstallLibrary();
        }

        public bool StartCamtasia
        {
            get { return _startCamtasia; }
            set { SetProperty(ref _startCamtasia, value, () => StartCamtasia); }
        }

        public bool CreateDesktopShortcut
        {
            get { return _createDesktopShortcut; }
            set { SetProperty(ref _createDesktopShortcut, value, () => CreateDesktopShortcut); }
        }

        public bool InstallDefaultLibrary
        {
            get { return _installDefaultLibrary; }
            set { SetProperty(ref _installDefaultLibrary, value, () => InstallDefaultLibrary); }
        }

        public string InstallLocation
        {
            get { return _installLocation; }
            set { SetProperty(ref _installLocation, value, () => InstallLocation); }
        }

        public FeaturesViewModel FeaturesVM
        {
            get { return _featuresVM; }
            set { SetProperty(ref _featuresVM, value, () => FeaturesVM); }
        }

        void BrowseInstallLocation()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.RootFolder = System.Environment.SpecialFolder.Desktop;
            // The dialog opens at DesiredProgramFilesPath, not at the current InstallLocation.
            dlg.SelectedPath = _bootstrapper.DesiredProgramFilesPath();
            // DialogResult here is the Windows Forms enum, since this class has no member of that
            // name. Only OK updates InstallLocation; any other result leaves it unchanged.
            if (DialogResult.OK == dlg.ShowDialog())
                InstallLocation = dlg.SelectedPath;
        }

        public ICommand BrowseInstallLocationCommand
        {
            get { return _browseInstallLocationCommand ?? (_browseInstallLocationCommand = new RelayCommand(() => BrowseInstallLocation(), () => true)); }
        }
        ICommand _browseInstallLocationCommand;

        void NavigateInstall()
        {
            // As in the modify panel, the add-in flag is sent only when IsPowerPointInstalled is
            // true.
            if (FeaturesVM.IsPowerPointInstalled)
            {
                _bootstrapper.SetPowerPointFeatureEnabled(FeaturesVM.ShouldInstallPPTAddin);
            }

            _bootstrapper.SetStartCamtasia(StartCamtasia);
            _bootstrapper.SetCreateDesktopShortcut(CreateDesktopShortcut);
            _bootstrapper.SetInstallLibrary(InstallDefaultLibrary);
            _bootstrapper.SetInstallDir(InstallLocation);
            // The panel is switched only after every setting has been pushed to the bootstrapper.
            _installStateSwitcher.SetInstallState(InstallState.Install);
        }

        public ICommand NavigateInstallCommand
        {
            get { return _navigateInstallCommand ?? (_navigateInstallCommand = new RelayCommand(() => NavigateInstall(), () => true)); }
        }
        ICommand _navigateInstallCommand;
    }
}
