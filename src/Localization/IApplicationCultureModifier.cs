/*
 * Applies a culture to the application; LanguageSelector hands one to its dialog view model.
 */
using System.Globalization;

namespace CamtasiaBA.Localization
{
    public interface IApplicationCultureModifier
    {
        void SetApplicationCulture( CultureInfo culture );
    }
}
