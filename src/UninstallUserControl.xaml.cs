/*
 * Code-behind for a user control that only loads its XAML layout when it is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for UninstallUserControl.xaml
    /// </summary>
    public partial class UninstallUserControl : UserControl
    {
        #region CONSTRUCTOR
        public UninstallUserControl()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
