using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for ErrorMessageUserControl.xaml
    /// </summary>
    public partial class ErrorMessageUserControl : UserControl
    {
        #region CONSTRUCTOR
        /// <summary>
        /// The error code, message and log link text blocks are declared in markup only.
        /// </summary>
        public ErrorMessageUserControl()
        {
            this.InitializeComponent();

            // Links in the error message, such as the help page of a failed .NET install, open in
            // the default browser.
            this.ErrorMessageTextBlock.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler((sender, e) => Process.Start(e.Uri.ToString())));
        }

        #endregion
    }
}
