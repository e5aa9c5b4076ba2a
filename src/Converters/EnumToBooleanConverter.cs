using System;
using System.Globalization;
using System.Windows.Data;

namespace CamtasiaBA.Converters
{
    /// <summary>
    /// Joins a radio button to one value of an enum: checked while the bound value equals the
    /// converter parameter, and checking it sets the value to the parameter.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return value != null && value.Equals( parameter );
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return (bool)value ? parameter : Binding.DoNothing;
        }
    }
}
