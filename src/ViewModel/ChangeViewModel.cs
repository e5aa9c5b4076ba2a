/*
 * Backs the change panel, which offers three actions: repair, modify or remove. Each action first
 * records an internal state string on the bootstrapper. Repair then calls into the bootstrapper
 * directly, while modify and remove switch the panel through the shared install-state switcher.
 */
using CamtasiaBA.DataTypes;
using WPFCommonViewModel.Command;
using System.Windows.Input;
using CamtasiaBA.Localization;
using CamtasiaBA.Interfaces;

namespace CamtasiaBA.ViewModel
{
    public class ChangeViewModel : PanelViewModelBase
    {
        ICommand _repairCommand;
        private ICommand _navigateModifyCommand;
        private ICommand _navigateRemoveCommand;

        public ChangeViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
            // The remove text is read from resources on every get, so raising it on a culture
            // change makes bindings fetch the newly localized string.
            CultureObserver.CultureChanged += (_, __) => OnPropertyChanged(() => this.UninstallDialogRemoveText);
        }

        public string UninstallDialogRemoveText
        {
            // The resource string is expected to hold a {0} placeholder, which string.Format fills
            // with a fixed name.
            get { return string.Format(Properties.Resources.ResourceManager.GetString("UninstallDialog_RemoveText"), "Camtasia 2020"); }
        }

        void Repair()
        {
            _bootstrapper.SetBootstrapperInternalState(Constants.InternalState_Repair);
            _bootstrapper.Repair();
        }
        public ICommand RepairCommand
        {
            // The command is created on first access and reused afterwards; its can-execute is
            // always true.
            get { return _repairCommand ?? (_repairCommand = new RelayCommand(() => Repair(), () => true)); }
        }

        void NavigateModify()
        {
            _bootstrapper.SetBootstrapperInternalState(Constants.InternalState_Modify);
            _installStateSwitcher.SetInstallState(InstallState.Modify);
        }
        public ICommand NavigateModifyCommand
        {
            get { return _navigateModifyCommand ?? (_navigateModifyCommand = new RelayCommand(() => NavigateModify(), () => true)); }
        }

        void NavigateRemove()
        {
            // The uninstall state is recorded before the running check. It therefore stays set
            // even when CheckCamtasiaRunning returns true and the panel switch is skipped.
            _bootstrapper.SetBootstrapperInternalState(Constants.InternalState_Uninstall);
            if (_bootstrapper.CheckCamtasiaRunning())
                return;
            _installStateSwitcher.SetInstallState(InstallState.Uninstall);
        }
        public ICommand NavigateRemoveCommand
        {
            get { return _navigateRemoveCommand ?? (_navigateRemoveCommand = new RelayCommand(() => NavigateRemove(), () => true)); }
        }

    }
}
