/*
 * Carries the single StartAnimation flag that the main window view model watches to decide whether
 * the animation is shown.
 */
using WPFCommonViewModel.ViewModel;

namespace CamtasiaBA.ViewModel
{
    public class MarketingAnimationViewModel : ViewModelBase
    {
        private bool _startAnimation;

        public bool StartAnimation
        {
            get { return _startAnimation; }
            set { SetProperty(ref _startAnimation, value, () => StartAnimation); }
        }
    }
}
