/*
 * Asks for a language starting from a default; LanguageSelector implements it with a dialog.
 */
using System.Globalization;

namespace CamtasiaBA.Interfaces
{
    public interface ILanguageSelector
    {
        CultureInfo PromptForLanguageSelection( CultureInfo defaultCulture );
    }
}
