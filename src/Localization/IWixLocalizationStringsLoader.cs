/*
 * Loads a WixLocalization object for the given culture.
 */
using System.Globalization;

namespace CamtasiaBA.Localization
{
    public interface IWixLocalizationStringsLoader
    {
        WixLocalization Load(CultureInfo culture);
    }
}
