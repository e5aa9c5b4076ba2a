/*
 * Tests the order in which ApplicationCultureDecider chooses a language, using a fixed machine
 * culture and a fake dialog. Also tests how ApplicationCultureModifier and the language dialog's
 * view model behave. xUnit makes a new class instance per test, so each test starts with a de-AT
 * machine and a fresh selector.
 */
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using CamtasiaBA.Localization;
using CamtasiaBA.Properties;
using CamtasiaBA.ViewModel;
using EditionConstantsCS;
using Xunit;

namespace CamtasiaBA.Tests
{
    public class LanguageTests
    {
        class FixedMachineCulture : IMachineCultureRetriever
        {
            public CultureInfo Culture;
            public CultureInfo GetLocalMachineCultureInfo() { return Culture; }
        }

        readonly FakeLanguageSelector _selector = new FakeLanguageSelector();
        /// <summary>
        /// de-AT is not in the supported list, but its two-letter name de matches de-DE, which is
        /// what the machine fallback compares.
        /// </summary>
        readonly FixedMachineCulture _machine = new FixedMachineCulture { Culture = new CultureInfo("de-AT") };

        ApplicationCultureDecider Decider()
        {
            return new ApplicationCultureDecider(new EditionConstantsWrapper(), new SupportedLanguageProvider(), _machine, _selector);
        }

        [Fact]
        public void CommandLineLanguageWinsOverTheEngineValueInAnyCase()
        {
            // deu is the three-letter Windows name of de-DE and is matched case-insensitively. It
            // beats FRA, and no dialog opens because a supported language was found.
            CultureInfo culture = Decider().DecideApplicationCulture("deu", "FRA", false);

            Assert.Equal("de-DE", culture.Name);
            Assert.False(_selector.Asked);
        }

        [Fact]
        public void UnsupportedCommandLineLanguageFallsThroughToTheEngineValue()
        {
            Assert.Equal("fr-FR", Decider().DecideApplicationCulture("XXX", "FRA", false).Name);
        }

        [Fact]
        public void QuietSetupTakesTheMachineLanguageWithoutAsking()
        {
            // XXX matches nothing, so quiet mode takes the machine fallback de-DE without showing
            // the dialog.
            CultureInfo culture = Decider().DecideApplicationCulture(null, "XXX", true);

            Assert.Equal("de-DE", culture.Name);
            Assert.False(_selector.Asked);
        }

        [Fact]
        public void UnsupportedMachineLanguageGivesTheEditionDefault()
        {
            // ru matches no supported language, so the edition's default culture name is used.
            _machine.Culture = new CultureInfo("ru-RU");

            Assert.Equal(EditionConstants.DefaultLanguage, Decider().DecideApplicationCulture(null, null, true).Name);
        }

        [Fact]
        public void FullUiAsksWithTheDefaultAndPassesTheAnswerOrTheCancelOn()
        {
            _selector.Answer = new CultureInfo("ja-JP");
            Assert.Equal("ja-JP", Decider().DecideApplicationCulture(null, null, false).Name);
            // The dialog is offered the machine fallback as its preselection, while its answer,
            // ja-JP, is what gets returned.
            Assert.Equal("de-DE", _selector.OfferedDefault.Name);

            _selector.Answer = null;
            Assert.Null(Decider().DecideApplicationCulture(null, null, false));
        }

        [Fact]
        public void ModifierSetsTheResourceCultureAndRefreshesTexts()
        {
            var finished = new FinishedViewModel(new FakeBootstrapper(), null, new FakeWindowDisplayer(), new FakeProcessLauncher());
            string raised = null;
            // Keeps only the first property raised, which shows that the culture change reached
            // the view model through CultureObserver.
            finished.PropertyChanged += (s, e) => raised = raised ?? e.PropertyName;
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                var modifier = new ApplicationCultureModifier();
                modifier.SetApplicationCulture(new CultureInfo("fr-FR"));

                Assert.Equal("fr-FR", Resources.Culture.Name);
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("FinishStateHeader", raised);

                modifier.SetApplicationCulture(null);
                Assert.Equal("fr-FR", Resources.Culture.Name);
            }
            finally
            {
                // Resets the static resource culture and the thread culture so that later tests on
                // this thread read the default resources.
                Resources.Culture = null;
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        [Fact]
        public void LanguageDialogOkWithNothingSelectedIsNoChoice()
        {
            var dialog = new SelectLanguageDialogViewModel(new SupportedLanguageProvider(), new ApplicationCultureModifier());
            Assert.Equal("en-US", Assert.IsType<CultureInfo>(dialog.SupportedLanguages[0]).Name);

            dialog.OkCommand.Execute(null);

            Assert.False(dialog.DialogResult);
        }
    }
}
