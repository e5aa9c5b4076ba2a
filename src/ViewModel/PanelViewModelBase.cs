/*
 * Common base for the panel view models. It stores the bootstrapper and the install-state switcher
 * for subclasses to use, and provides an overridable Initialize hook.
 */
using CamtasiaBA.Interfaces;
using WPFCommonViewModel.ViewModel;

namespace CamtasiaBA.ViewModel
{
    public abstract class PanelViewModelBase : ViewModelBase
    {
        protected ICamtasiaBootstrapperApplication _bootstrapper;
        protected IInstallStateSwitcher _installStateSwitcher;

        protected PanelViewModelBase(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
        {
            _bootstrapper = bootstrapper;
            _installStateSwitcher = installStateSwitcher;
        }

        /// <summary>
        /// This is an empty virtual method, so the main window can call Initialize on every panel;
        /// only panels with setup work override it.
        /// </summary>
        public virtual void Initialize()
        {
        }
    }
}
