/*
 * Lists the setup languages as five CultureInfo objects in a fixed order; Select is lazy, so each
 * enumeration builds new instances.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CamtasiaBA.Localization
{
    public class SupportedLanguageProvider : ISupportedLanguageProvider
    {
        private static readonly string[] SupportedCultureNames = { "en-US", "de-DE", "fr-FR", "es-ES", "ja-JP" };

        public IEnumerable<CultureInfo> GetSupportedLanguages()
        {
            return SupportedCultureNames.Select(name => new CultureInfo(name));
        }
    }
}
