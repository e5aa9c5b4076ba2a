using System;
using System.Globalization;
using System.Linq;
using CamtasiaBA.Interfaces;
using EditionConstantsCS;

namespace CamtasiaBA.Localization
{
    /// <summary>
    /// Picks the setup language: the command line's TSC_LANG, then the engine's TSC_LANG, then the
    /// user's choice in the dialog, which starts at the machine's language or the edition's default.
    /// </summary>
    public class ApplicationCultureDecider
    {
        private readonly EditionConstantsWrapper _editionConstants;
        private readonly ISupportedLanguageProvider _supportedLanguageProvider;
        private readonly IMachineCultureRetriever _machineCultureRetriever;
        private readonly ILanguageSelector _languageSelector;

        public ApplicationCultureDecider(EditionConstantsWrapper editionConstants,
                                         ISupportedLanguageProvider supportedLanguageProvider,
                                         IMachineCultureRetriever machineCultureRetriever,
                                         ILanguageSelector languageSelector)
        {
            _editionConstants = editionConstants;
            _supportedLanguageProvider = supportedLanguageProvider;
            _machineCultureRetriever = machineCultureRetriever;
            _languageSelector = languageSelector;
        }

        /// <summary>
        /// The languages are three-letter Windows language names, as TSC_LANG holds them. Returns
        /// null when the user cancels the dialog.
        /// </summary>
        public CultureInfo DecideApplicationCulture(string commandLineLang, string tscLang, bool isQuiet)
        {
            CultureInfo chosenCulture = FindSupportedLanguage(commandLineLang) ?? FindSupportedLanguage(tscLang);
            if (chosenCulture != null)
            {
                return chosenCulture;
            }

            string machineLanguage = _machineCultureRetriever.GetLocalMachineCultureInfo().TwoLetterISOLanguageName;
            CultureInfo defaultCulture = _supportedLanguageProvider.GetSupportedLanguages()
                                             .FirstOrDefault(culture => culture.TwoLetterISOLanguageName == machineLanguage)
                                         ?? new CultureInfo(_editionConstants.DefaultLanguage);

            return isQuiet ? defaultCulture : _languageSelector.PromptForLanguageSelection(defaultCulture);
        }

        private CultureInfo FindSupportedLanguage(string threeLetterLanguageName)
        {
            if (string.IsNullOrEmpty(threeLetterLanguageName))
            {
                return null;
            }

            return _supportedLanguageProvider.GetSupportedLanguages().FirstOrDefault(
                culture => string.Equals(culture.ThreeLetterWindowsLanguageName, threeLetterLanguageName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
