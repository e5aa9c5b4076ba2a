/*
 * Scales a double down by 100 and back up, so 50 becomes 0.5. The value must be a boxed double, or
 * the cast throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CamtasiaBA.Converters
{
    public class DivideBy100Converter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return (double)value / 100;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return (double)value * 100;
        }
    }
}
