/*
 * Code-behind for a user control whose content comes entirely from its XAML, which the constructor
 * loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for InstallUserControl.xaml
    /// </summary>
    public partial class InstallUserControl : UserControl
    {
        #region CONSTRUCTOR
        
        public InstallUserControl()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
