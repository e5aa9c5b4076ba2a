/*
 * Shows a modal dialog that confirms cancelling setup. Its close and resume buttons both return
 * false. The caller supplies the exit action through SetExitSetupHandler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for SetupCancelWindow.xaml
    /// </summary>
    public partial class SetupCancelWindow : Window
    {
        public SetupCancelWindow()
        {
            InitializeComponent();
        }

        public void SetExitSetupHandler(RoutedEventHandler handler)
        {
            // Handlers are added, not replaced, so each call attaches one more handler.
            ExitSetupButton.Click += handler;
        }

        private void Background_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ResumeButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
