/*
 * Shows a message in a window that the user can drag by its background and close with a single
 * button.
 */
using System.Windows;
using System.Windows.Input;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for ErrorMsgWindow.xaml
    /// </summary>
    public partial class ErrorMsgWindow : Window
    {
        #region CONSTRUCTOR

        public ErrorMsgWindow(string strText)
        {
            this.InitializeComponent();
            // The text is set after InitializeComponent, because the named text block does not
            // exist until the XAML has loaded.
            InformationTextBlock.Text = strText;
        }

        #endregion

        #region EVENT HANDLERS

        private void Background_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        
        private void ResumeButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
