/*
 * Acts as the root view model: it creates every panel view model and passes itself to each one as
 * the install-state switcher. Panels navigate by calling SetInstallState, which changes
 * CurrentInstallState for the view. It also derives ShowMarketingAnimation from the current state,
 * the finish state and the animation flag, and re-raises it whenever any of these changes.
 */
using System.ComponentModel;
using CamtasiaBA.DataTypes;
using WPFCommonViewModel.ViewModel;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Windows;

namespace CamtasiaBA.ViewModel
{
    public class MainWindowViewModel : ViewModelBase, IInstallStateSwitcher
    {
        private ICamtasiaBootstrapperApplication _bootstrapper;
        private InstallState _currentInstallState;

        /// <summary>
        /// Passing this as the switcher lets each panel change the visible panel. Only FinishedVM
        /// and MarketingAnimationVM are subscribed to, because ShowMarketingAnimation reads their
        /// properties.
        /// </summary>
        public MainWindowViewModel(ICamtasiaBootstrapperApplication bootstrapper, IWindowDisplayer windowDisplayer, IProcessLauncher processLauncher)
        {
            _bootstrapper = bootstrapper;

            CSIsRunningVM = new CSIsRunningViewModel(_bootstrapper, this);
            ErrorMessageVM = new ErrorMessageViewModel(_bootstrapper, this);
            UninstallVM = new UninstallViewModel(_bootstrapper, this);
            ModifyVM = new ModifyViewModel(_bootstrapper, this);
            ChangeVM = new ChangeViewModel(_bootstrapper, this);
            InstallVM = new InstallViewModel(_bootstrapper, this);
            OptionsVM = new OptionsViewModel(_bootstrapper, this);
            FinishedVM = new FinishedViewModel(_bootstrapper, this, windowDisplayer, processLauncher);
            FinishedVM.PropertyChanged += FinishedVM_PropertyChanged;
            ProgressVM = new ProgressViewModel(_bootstrapper, this);
            MarketingAnimationVM = new MarketingAnimationViewModel();
            MarketingAnimationVM.PropertyChanged += MarketingAnimationVM_PropertyChanged;
        }

        /// <summary>
        /// Forwards Initialize to each panel in a fixed order. MarketingAnimationVM is not
        /// included; it derives from ViewModelBase and defines no Initialize.
        /// </summary>
        public void Initialize()
        {
            CSIsRunningVM.Initialize();
            ErrorMessageVM.Initialize();
            UninstallVM.Initialize();
            ModifyVM.Initialize();
            ChangeVM.Initialize();
            InstallVM.Initialize();
            OptionsVM.Initialize();
            FinishedVM.Initialize();
            ProgressVM.Initialize();
        }

        public InstallState CurrentInstallState
        {
            get { return _currentInstallState; }
            set
            {
                // ShowMarketingAnimation is re-raised only when SetProperty returns true.
                if (SetProperty(ref _currentInstallState, value, () => CurrentInstallState))
                {
                    OnPropertyChanged(() => this.ShowMarketingAnimation);
                }
            }
        }

        CSIsRunningViewModel _CSIsRunningVM;
        public CSIsRunningViewModel CSIsRunningVM
        {
            get { return _CSIsRunningVM; }
            set { SetProperty(ref _CSIsRunningVM, value, () => CSIsRunningVM); }
        }

        ErrorMessageViewModel _errorMessageVM;
        public ErrorMessageViewModel ErrorMessageVM
        {
            get { return _errorMessageVM; }
            set { SetProperty(ref _errorMessageVM, value, () => ErrorMessageVM); }
        }

        UninstallViewModel _uninstallViewModel;
        public UninstallViewModel UninstallVM
        {
            get { return _uninstallViewModel; }
            set { SetProperty(ref _uninstallViewModel, value, () => UninstallVM); }
        }

        ModifyViewModel _modifyVM;
        public ModifyViewModel ModifyVM
        {
            get { return _modifyVM; }
            set { SetProperty(ref _modifyVM, value, () => ModifyVM); }
        }

        ChangeViewModel _changeVM;
        public ChangeViewModel ChangeVM
        {
            get { return _changeVM; }
            set { SetProperty(ref _changeVM, value, () => ChangeVM); }
        }

        InstallViewModel _installVM;
        public InstallViewModel InstallVM
        {
            get { return _installVM; }
            set { SetProperty(ref _installVM, value, () => InstallVM); }
        }

        OptionsViewModel _optionsVM;
        public OptionsViewModel OptionsVM
        {
            get { return _optionsVM; }
            set { SetProperty(ref _optionsVM, value, () => OptionsVM); }
        }

        FinishedViewModel _finishedVM;
        public FinishedViewModel FinishedVM
        {
            get { return _finishedVM; }
            set { SetProperty(ref _finishedVM, value, () => FinishedVM); }
        }

        ProgressViewModel _progressVM;
        public ProgressViewModel ProgressVM
        {
            get { return _progressVM; }
            set { SetProperty(ref _progressVM, value, () => ProgressVM); }
        }

        MarketingAnimationViewModel _marketingAnimationVM;
        public MarketingAnimationViewModel MarketingAnimationVM
        {
            get { return _marketingAnimationVM; }
            set { SetProperty(ref _marketingAnimationVM, value, () => MarketingAnimationVM); }
        }

        /// <summary>
        /// For example, with StartAnimation true, the Progress state gives true, Finished with
        /// FinishState.Cancel gives false, and Finished with any other finish state gives true. Any
        /// other panel state, or StartAnimation false, gives false.
        /// </summary>
        public bool ShowMarketingAnimation
        {
            get { return MarketingAnimationVM.StartAnimation && ((CurrentInstallState == InstallState.Finished && FinishedVM.FinishState != FinishState.Cancel) || CurrentInstallState == InstallState.Progress); }
        }

        void MarketingAnimationVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is matched as a literal string, so renaming StartAnimation without
            // updating this literal would stop the animation flag from refreshing.
            if (e.PropertyName == "StartAnimation")
            {
                OnPropertyChanged(() => this.ShowMarketingAnimation);
            }
        }

        void FinishedVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This is matched by literal name in the same way as the animation handler; a change
            // to FinishState can flip ShowMarketingAnimation.
            if (e.PropertyName == "FinishState")
            {
                OnPropertyChanged(() => this.ShowMarketingAnimation);
            }
        }

        /// <summary>
        /// Implements the switcher for the panels. Going through the property setter makes sure the
        /// change notifications are raised.
        /// </summary>
        public void SetInstallState(InstallState state)
        {
            CurrentInstallState = state;
        }
    }
}
