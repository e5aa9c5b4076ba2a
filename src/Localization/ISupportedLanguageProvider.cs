/*
 * Lists the cultures offered for selection as CultureInfo values.
 */
using System.Collections.Generic;
using System.Globalization;

namespace CamtasiaBA.Localization
{
    public interface ISupportedLanguageProvider
    {
        IEnumerable<CultureInfo> GetSupportedLanguages();
    }
}
