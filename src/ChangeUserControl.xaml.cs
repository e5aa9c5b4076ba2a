/*
 * Code-behind for a user control that only loads its XAML layout; it holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for ChangeUserControl.xaml
    /// </summary>
    public partial class ChangeUserControl : UserControl
    {
        #region CONSTRUCTOR

        public ChangeUserControl()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
