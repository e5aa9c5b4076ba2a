/*
 * Backs the language selection dialog. It lists the cultures from a provider and applies a culture
 * to the application as soon as one is selected. OK and Cancel close the dialog through
 * DialogResult.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using CamtasiaBA.Localization;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;

namespace CamtasiaBA.ViewModel
{
    internal class SelectLanguageDialogViewModel : ViewModelBase
    {
        private readonly IApplicationCultureModifier _cultureModifier;
        private ICommand _okCommand;
        private ICommand _cancelCommand;

        private CultureInfo _selectedLanguage;
        private bool? _dialogResult;

        /// <summary>
        /// Both dependencies are required; a null argument throws ArgumentNullException before any
        /// state is set.
        /// </summary>
        public SelectLanguageDialogViewModel(ISupportedLanguageProvider supportedLanguageProvider,
                                             IApplicationCultureModifier cultureModifier
        )
        {
            if (supportedLanguageProvider == null)
            {
                throw new ArgumentNullException("supportedLanguageProvider");
            }

            if (cultureModifier == null)
            {
                throw new ArgumentNullException("cultureModifier");
            }

            _cultureModifier = cultureModifier;

            // The supported languages are read once, here; the list does not change afterwards.
            SupportedLanguages = new ObservableCollection<CultureInfo>(supportedLanguageProvider.GetSupportedLanguages());
        }

        private void Ok()
        {
            // OK gives true only when a language is selected. With no selection it gives false,
            // which is the same result as Cancel.
            this.DialogResult = SelectedLanguage != null;
        }
        public ICommand OkCommand
        {
            get
            {
                return this._okCommand ?? (this._okCommand = new RelayCommand(Ok, () => true));
            }
        }

        private void Cancel()
        {
            this.DialogResult = false;
        }
        public ICommand CancelCommand
        {
            get
            {
                return this._cancelCommand ?? (this._cancelCommand = new RelayCommand(Cancel, () => true));
            }
        }

        public ObservableCollection<CultureInfo> SupportedLanguages { get; private set; }

        public CultureInfo SelectedLanguage
        {
            get { return this._selectedLanguage; }
            set
            {
                // The culture is applied on every assignment, even before OK is pressed, and
                // including a null or unchanged value. Cancel does not revert it.
                SetProperty(ref _selectedLanguage, value, () => SelectedLanguage);
                _cultureModifier.SetApplicationCulture(value);
            }
        }

        public bool? DialogResult
        {
            get { return this._dialogResult; }
            set { SetProperty(ref this._dialogResult, value, () => this.DialogResult); }
        }
    }
}
