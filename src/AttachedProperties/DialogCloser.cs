/*
 * An attached nullable-bool property that lets a binding close a dialog. When its value changes on
 * a Window, the handler copies it into Window.DialogResult, which in WPF closes a window opened
 * with ShowDialog. Targets that are not windows are ignored.
 */
using System.Windows;

namespace CamtasiaBA.AttachedProperties
{
    public class DialogCloser
    {
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.RegisterAttached(
                "DialogResult",
                typeof( bool? ),
                typeof( DialogCloser ),
                new PropertyMetadata( DialogResultChanged ) );

        public static void SetDialogResult( Window target, bool? value )
        {
            target.SetValue( DialogResultProperty, value );
        }

        public static bool? GetDialogResult( Window target )
        {
            return (bool?)target.GetValue( DialogResultProperty );
        }

        private static void DialogResultChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e )
        {
            var window = d as Window;
            if( window != null )
            {
                window.DialogResult = e.NewValue as bool?;
            }
        }
    }
}
