using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for FinishedUserControl.xaml
    /// </summary>
    public partial class FinishedUserControl : UserControl
    {
        public FinishedUserControl()
        {
            this.InitializeComponent();
        }
    }
}
