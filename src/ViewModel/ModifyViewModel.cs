/*
 * Backs the modify panel. It initializes its own FeaturesViewModel, sends the add-in choice to the
 * bootstrapper before starting a modify, and can return to the change panel.
 */
using CamtasiaBA.DataTypes;
using WPFCommonViewModel.Command;
using System.Windows.Input;
using CamtasiaBA.Interfaces;

namespace CamtasiaBA.ViewModel
{
    public class ModifyViewModel : PanelViewModelBase
    {
        private FeaturesViewModel _featuresVM;
        private ICommand _modifyCommand;
        private ICommand _navigateBackCommand;

        public ModifyViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
            FeaturesVM = new FeaturesViewModel(bootstrapper);
        }

        /// <summary>
        /// Replaces the base's empty Initialize so that the nested features state is computed when
        /// the main window initializes its panels.
        /// </summary>
        public override void Initialize()
        {
            FeaturesVM.Initialize();
        }

        public FeaturesViewModel FeaturesVM
        {
            get { return _featuresVM; }
            set { SetProperty(ref _featuresVM, value, () => FeaturesVM); }
        }

        void Modify()
        {
            // The add-in choice is written only when IsPowerPointInstalled is true; otherwise the
            // bootstrapper's feature setting is left as it was before Modify runs.
            if (FeaturesVM.IsPowerPointInstalled)
            {
                _bootstrapper.SetPowerPointFeatureEnabled(FeaturesVM.ShouldInstallPPTAddin);
            }
            _bootstrapper.Modify();
        }
        public ICommand ModifyCommand
        {
            get { return _modifyCommand ?? (_modifyCommand = new RelayCommand(() => Modify(), () => true)); }
        }

        void NavigateBack()
        {
            // Going back returns to the Change panel without changing any bootstrapper state.
            _installStateSwitcher.SetInstallState(InstallState.Change);
        }
        public ICommand NavigateBackCommand
        {
            get { return _navigateBackCommand ?? (_navigateBackCommand = new RelayCommand(() => NavigateBack(), () => true)); }
        }

    }
}
