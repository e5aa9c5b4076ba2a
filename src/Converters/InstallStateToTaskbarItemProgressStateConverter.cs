/*
 * Maps an InstallState to a taskbar progress state: each active state shows Normal progress, while
 * None and Finished show none.
 */
using CamtasiaBA.DataTypes;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Shell;

namespace CamtasiaBA.Converters
{
    public class InstallStateToTaskbarItemProgressStateConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            switch( (InstallState) value )
            {
                case InstallState.Install:
                case InstallState.Uninstall:
                case InstallState.Modify:
                case InstallState.Change:
                case InstallState.Progress:
                case InstallState.ErrorMessage:
                case InstallState.CSIsRunning:
                case InstallState.Options:
                    return TaskbarItemProgressState.Normal;

                case InstallState.None:
                case InstallState.Finished:
                    return TaskbarItemProgressState.None;

                // An integer cast to InstallState outside the named members ends up here and also
                // gives None.
                default:
                    return TaskbarItemProgressState.None;
            }
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Conversion is one-way, so a two-way binding would throw here.
            throw new NotSupportedException();
        }
    }
}
