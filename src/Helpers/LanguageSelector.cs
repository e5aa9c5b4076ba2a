/*
 * Shows the language selection dialog modally, seeded with a default culture, and returns the
 * culture chosen there. Each call builds a fresh view model from the supported-language provider
 * and the injected culture modifier.
 */
using System;
using System.Globalization;

using CamtasiaBA.Interfaces;
using CamtasiaBA.Localization;
using CamtasiaBA.ViewModel;
using CamtasiaBA.Windows;

namespace CamtasiaBA.Helpers
{
    public class LanguageSelector : ILanguageSelector
    {
        private readonly IApplicationCultureModifier _cultureModifier;

        public LanguageSelector( IApplicationCultureModifier cultureModifier )
        {
            // A null modifier fails here at construction rather than later, when the dialog is
            // shown.
            _cultureModifier = cultureModifier ??
                                throw new ArgumentNullException( "cultureModifier" );
        }

        public CultureInfo PromptForLanguageSelection( CultureInfo defaultCulture )
        {
            var viewModel = new SelectLanguageDialogViewModel(
                new SupportedLanguageProvider(),
                _cultureModifier );
            viewModel.SelectedLanguage = defaultCulture;

            var dialog = new SelectLanguageDialog(){ DataContext = viewModel };

            var dialogResult = dialog.ShowDialog();
            // Any result other than true, such as the window being closed, returns null, so
            // callers must treat null as no selection.
            if( dialogResult != true )
            {
                return null;
            }

            return viewModel.SelectedLanguage;
        }
    }
}
