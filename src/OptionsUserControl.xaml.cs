/*
 * Code-behind for a user control that does nothing beyond loading its XAML markup in the
 * constructor.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;

using NeverTranslateNS;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for OptionsUserControl.xaml
    /// </summary>
    public partial class OptionsUserControl : UserControl
    {
        #region CONSTRUCTOR
        public OptionsUserControl()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
