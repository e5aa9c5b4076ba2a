using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Blank placeholder for the marketing animation, whose art is not part of this source.
    /// </summary>
    public partial class MarketingAnimation : UserControl
    {
        public MarketingAnimation()
        {
            this.InitializeComponent();
        }
    }
}
