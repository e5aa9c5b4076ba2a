/*
 * Holds the user's choice to keep or delete user data. Initialize seeds it from the bootstrapper,
 * and it is written back to the bootstrapper just before the uninstall starts. The back command
 * returns to the Change state.
 */
using CamtasiaBA.DataTypes;
using WPFCommonViewModel.Command;
using System.Windows.Input;
using CamtasiaBA.Interfaces;

namespace CamtasiaBA.ViewModel
{
    /// <summary>
    /// Uninstall panel: whether the user data is kept, then the uninstall itself.
    /// </summary>
    public class UninstallViewModel : PanelViewModelBase
    {
        private UserDataState _userDataState;
        private ICommand _uninstallCommand;
        private ICommand _navigateBackCommand;

        public UninstallViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
        }

        public override void Initialize()
        {
            // Initialize must run before the panel is shown, or the choice starts at
            // default(UserDataState) instead of the bootstrapper's stored setting.
            UserDataState = _bootstrapper.GetKeepUserData() ? UserDataState.Keep : UserDataState.Delete;
        }

        public UserDataState UserDataState
        {
            get { return _userDataState; }
            set { SetProperty(ref _userDataState, value, () => UserDataState); }
        }

        void Uninstall()
        {
            // The choice reaches the bootstrapper only here, so toggling it without uninstalling
            // leaves the stored setting unchanged.
            _bootstrapper.SetKeepUserData(UserDataState == UserDataState.Keep);
            _bootstrapper.Uninstall();
        }
        public ICommand UninstallCommand
        {
            get { return _uninstallCommand ?? (_uninstallCommand = new RelayCommand(() => Uninstall(), () => true)); }
        }

        void NavigateBack()
        {
            _installStateSwitcher.SetInstallState(InstallState.Change);
        }
        public ICommand NavigateBackCommand
        {
            get { return _navigateBackCommand ?? (_navigateBackCommand = new RelayCommand(() => NavigateBack(), () => true)); }
        }
    }
}
