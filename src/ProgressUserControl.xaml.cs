/*
 * Loads its XAML and lets callers hook the cancel button's click.
 */
using System.Windows;
using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for ProgressUserControl.xaml
    /// </summary>
    public partial class ProgressUserControl : UserControl
    {
        #region CONSTRUCTOR
        public ProgressUserControl()
        {
            this.InitializeComponent();
        }
        public void SetCancelSetupHandler(RoutedEventHandler handler)
        {
            // Handlers add up: each call attaches one more handler, and all of them run on a
            // click.
            this.CancelSetupButton.Click += handler;
        }

        #endregion
    }
}
