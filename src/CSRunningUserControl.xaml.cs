using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for CSRunningUserControl.xaml
    /// </summary>
    public partial class CSRunningUserControl : UserControl
    {
        public CSRunningUserControl()
        {
            this.InitializeComponent();
        }
    }
}
