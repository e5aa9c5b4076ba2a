using System.Windows;

namespace CamtasiaBA.Windows
{
    /// <summary>
    /// Interaction logic for SelectLanguageDialog.xaml
    /// </summary>
    public partial class SelectLanguageDialog : Window
    {
        public SelectLanguageDialog()
        {
            this.InitializeComponent();
        }
    }
}
