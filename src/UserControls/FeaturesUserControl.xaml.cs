/*
 * Code-behind for a user control that adds one bindable boolean, IsModify, which defaults to
 * false.
 */
using System.Windows;
using System.Windows.Controls;

namespace CamtasiaBA.UserControls
{
    /// <summary>
    /// Interaction logic for FeaturesUserControl.xaml
    /// </summary>
    public partial class FeaturesUserControl : UserControl
    {
        public static readonly DependencyProperty IsModifyProperty = DependencyProperty.Register("IsModify", typeof(bool), typeof(FeaturesUserControl), new PropertyMetadata(false));

        public FeaturesUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CLR wrapper over IsModifyProperty. Bindings use the dependency property directly.
        /// </summary>
        public bool IsModify
        {
            get { return (bool)GetValue(IsModifyProperty); }
            set { SetValue(IsModifyProperty, value); }
        }
    }
}
