using System.Windows.Controls;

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
        }

        #endregion
    }
}
