/*
 * Drives MainWindowViewModel and its child view models through their commands, using in-memory
 * fakes. Each test then checks the resulting install state, the engine variables and actions
 * recorded by the fake bootstrapper, launched processes and restart-window counts. xUnit creates a
 * new ScreenTests for each test, so the fakes and the view model built in the constructor start
 * clean every time. Several tests rely on fake defaults instead of setting them, such as the
 * install dir C:\Apps\Product and KeepUserData and PowerPointFeatureEnabled being true.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CamtasiaBA.DataTypes;
using CamtasiaBA.Helpers;
using CamtasiaBA.Properties;
using CamtasiaBA.ViewModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace CamtasiaBA.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// The three fakes are handed to _main; tests arrange them directly and afterwards read
        /// back what the view models wrote into them.
        /// </summary>
        readonly FakeBootstrapper _bootstrapper = new FakeBootstrapper();
        readonly FakeWindowDisplayer _windowDisplayer = new FakeWindowDisplayer();
        readonly FakeProcessLauncher _processLauncher = new FakeProcessLauncher();
        readonly MainWindowViewModel _main;

        public ScreenTests()
        {
            // Initialize is not called here, so tests that need values read from the engine into
            // the options or uninstall view models call it themselves.
            _main = new MainWindowViewModel(_bootstrapper, _windowDisplayer, _processLauncher);
        }

        /// <summary>
        /// Reads the engine string variable stored under Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE;
        /// it is null until a command or the test sets it.
        /// </summary>
        string InternalState
        {
            get { return _bootstrapper.GetBootstrapperInternalState(); }
        }

        [Fact]
        public void ChangePanelLeadsToModifyRepairAndRemove()
        {
            // Navigating to Modify both switches the visible screen and records the internal
            // state, while Repair below records an engine action and a new internal state.
            _main.ChangeVM.NavigateModifyCommand.Execute(null);
            Assert.Equal(InstallState.Modify, _main.CurrentInstallState);
            Assert.Equal(Constants.InternalState_Modify, InternalState);

            _main.ChangeVM.RepairCommand.Execute(null);
            Assert.Equal(Constants.InternalState_Repair, InternalState);
            // Actions holds every engine call in order, so a single Repair entry shows the command
            // reached the engine exactly once.
            Assert.Equal(new[] { "Repair" }, _bootstrapper.Actions);

            _main.ChangeVM.NavigateRemoveCommand.Execute(null);
            Assert.Equal(InstallState.Uninstall, _main.CurrentInstallState);
            // The expected text is built by formatting the resource with the product name, so the
            // check follows the resource text instead of a fixed string.
            Assert.Equal(string.Format(Resources.UninstallDialog_RemoveText, "Camtasia 2020"), _main.ChangeVM.UninstallDialogRemoveText);
        }

        [Fact]
        public void RemoveIsBlockedWhileTheProductRuns()
        {
            // Starting from Change means an unchanged state after the command shows the navigation
            // was refused, because the fake's CheckCamtasiaRunning now returns true.
            _main.SetInstallState(InstallState.Change);
            _bootstrapper.Running = true;

            _main.ChangeVM.NavigateRemoveCommand.Execute(null);

            Assert.Equal(InstallState.Change, _main.CurrentInstallState);
        }

        [Fact]
        public void OptionsAreReadOnInitializeAndWrittenBackOnTheWayToInstall()
        {
            // Set before Initialize so the value in the options view model must come from the
            // engine; InstallDir keeps the fake's default.
            _bootstrapper.StartCamtasia = true;
            _main.Initialize();
            OptionsViewModel options = _main.OptionsVM;
            Assert.Equal(@"C:\Apps\Product", options.InstallLocation);
            Assert.True(options.StartCamtasia);
            Assert.False(options.CreateDesktopShortcut);

            options.InstallLocation = @"D:\Elsewhere";
            options.CreateDesktopShortcut = true;
            options.InstallDefaultLibrary = true;
            options.StartCamtasia = false;
            // Only executing the install navigation pushes all four edited values back to the
            // fake; before it, they live only in the view model.
            options.NavigateInstallCommand.Execute(null);

            Assert.Equal(@"D:\Elsewhere", _bootstrapper.InstallDir);
            Assert.True(_bootstrapper.CreateDesktopShortcut);
            Assert.True(_bootstrapper.InstallLibrary);
            Assert.False(_bootstrapper.StartCamtasia);
            Assert.Equal(InstallState.Install, _main.CurrentInstallState);
        }

        [Fact]
        public void ModifyKeepsTheAddInChoiceWithoutPowerPointAndGoesBack()
        {
            _main.Initialize();

            // After Modify the fake's PowerPointFeatureEnabled is still true even though the
            // add-in was unticked, and ShouldShowNotInstalledMessage is set; both outcomes are
            // pinned here.
            _main.ModifyVM.FeaturesVM.ShouldInstallPPTAddin = false;
            _main.ModifyVM.ModifyCommand.Execute(null);
            Assert.Equal(new[] { "Modify" }, _bootstrapper.Actions);
            Assert.True(_bootstrapper.PowerPointFeatureEnabled);
            Assert.True(_main.ModifyVM.FeaturesVM.ShouldShowNotInstalledMessage);

            _main.ModifyVM.NavigateBackCommand.Execute(null);
            Assert.Equal(InstallState.Change, _main.CurrentInstallState);
        }

        [Fact]
        public void UninstallKeepsOrDeletesTheUserData()
        {
            _main.Initialize();
            // The fake defaults KeepUserData to true, so a fresh Initialize maps it to
            // UserDataState.Keep.
            Assert.Equal(UserDataState.Keep, _main.UninstallVM.UserDataState);

            _main.UninstallVM.UserDataState = UserDataState.Delete;
            _main.UninstallVM.UninstallCommand.Execute(null);

            // Uninstall writes the Delete choice to the engine as KeepUserData false and records
            // one Uninstall action.
            Assert.False(_bootstrapper.KeepUserData);
            Assert.Equal(new[] { "Uninstall" }, _bootstrapper.Actions);

            // Setting the engine value explicitly and re-running Initialize checks the reverse
            // mapping, from KeepUserData false to UserDataState.Delete.
            _bootstrapper.KeepUserData = false;
            _main.Initialize();
            Assert.Equal(UserDataState.Delete, _main.UninstallVM.UserDataState);

            _main.UninstallVM.NavigateBackCommand.Execute(null);
            Assert.Equal(InstallState.Change, _main.CurrentInstallState);
        }

        [Fact]
        public void FinishAfterAFreshInstallStartsTheProductAndExits()
        {
            // The launch decision reads the engine's internal state and StartCamtasia; the
            // expected path is the fake install dir combined with the executable name.
            _bootstrapper.SetBootstrapperInternalState(Constants.InternalState_Install);
            _bootstrapper.StartCamtasia = true;
            _main.FinishedVM.FinishState = FinishState.Install;

            _main.FinishedVM.FinishCommand.Execute(null);

            Assert.Equal(new[] { Path.Combine(@"C:\Apps\Product", "CamtasiaStudio.exe") }, _processLauncher.Launched);
            // RestartRequired is false, so no restart window is shown and the exit code is 0.
            Assert.Equal(0, _windowDisplayer.Shown);
            Assert.Equal(0, _bootstrapper.ExitCode);
            Assert.Equal(Resources.FinishedDialog_HeaderTextBlock_InstallSuccess, _main.FinishedVM.FinishStateHeader);
        }

        [Fact]
        public void FinishWithAPendingRestartAsksAndDoesNotStartTheProduct()
        {
            _bootstrapper.SetBootstrapperInternalState(Constants.InternalState_Install);
            _bootstrapper.StartCamtasia = true;
            _bootstrapper.RestartRequired = true;
            // RestartNow makes the restart window answer yes, which must reach the engine as
            // ShouldRestartOnExit true, and no launch happens even though StartCamtasia is set.
            _windowDisplayer.RestartNow = true;

            _main.FinishedVM.Finish();

            Assert.Equal(1, _windowDisplayer.Shown);
            Assert.True(_bootstrapper.ShouldRestartOnExit);
            Assert.Empty(_processLauncher.Launched);
            Assert.Equal(0, _bootstrapper.ExitCode);
        }

        [Fact]
        public void FinishAfterModifyOrAFailedStartOnlyExits()
        {
            _bootstrapper.StartCamtasia = true;
            _bootstrapper.SetBootstrapperInternalState(Constants.InternalState_Modify);
            _main.FinishedVM.Finish();
            Assert.Empty(_processLauncher.Launched);
            Assert.Equal(0, _bootstrapper.ExitCode);

            // ExitCode is cleared so the second Finish call's exit is observed on its own.
            _bootstrapper.ExitCode = null;
            _bootstrapper.SetBootstrapperInternalState(Constants.InternalState_Install);
            // Fails makes Launch throw after recording the path, so Single shows one launch
            // attempt and exit code 0 shows Finish still exited after the failure.
            _processLauncher.Fails = true;
            _main.FinishedVM.Finish();
            Assert.Single(_processLauncher.Launched);
            Assert.Equal(0, _bootstrapper.ExitCode);
        }

        [Fact]
        public void CancelledFinishSaysSoWithoutTheAnimation()
        {
            // The animation is turned on during Progress so the move to Finished has something to
            // turn off.
            _main.MarketingAnimationVM.StartAnimation = true;
            _main.SetInstallState(InstallState.Progress);
            Assert.True(_main.ShowMarketingAnimation);

            var raised = new List<string>();
            // Subscribing only now means raised collects just the notifications from the
            // transition to Finished.
            _main.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            _main.FinishedVM.FinishState = FinishState.Cancel;
            _main.SetInstallState(InstallState.Finished);

            Assert.False(_main.ShowMarketingAnimation);
            Assert.Contains("ShowMarketingAnimation", raised);
            Assert.Equal(Resources.FinishedDialog_HeaderTextBlock_SetupCanceled, _main.FinishedVM.FinishStateHeader);
            Assert.Equal(Resources.FinishedDialog_MessageTextBlock_SetupCancelled, _main.FinishedVM.FinishStateMessage);
        }

        [Fact]
        public void RunningAddInWinsTheRunningAppText()
        {
            CSIsRunningViewModel running = _main.CSIsRunningVM;
            var raised = new List<string>();
            running.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            // DetectCamtasia is expected to see these named mutexes while this process holds them;
            // each using releases its mutex when its block ends.
            using (new Mutex(true, "EDITOR_MUTEX_53240D59-062B-4A6E-B2DE-4CD71187BB18"))
            {
                running.BlockingApplications = CamtasiaRunningHelper.DetectCamtasia();
                Assert.Equal(RunningApplication.Editor, running.BlockingApplications);
                Assert.Equal(Resources.CamtasiaInUseDialog_BodyTextBlock, running.CSRunningText);

                using (new Mutex(true, "PPTADDIN_MUTEX_53240D59-062B-4A6E-B2DE-4CD71187BB18"))
                {
                    // With both mutexes held, detection reports both flags; the assertions after
                    // the blocks still pass because BlockingApplications keeps the last assigned
                    // value.
                    running.BlockingApplications = CamtasiaRunningHelper.DetectCamtasia();
                }
            }

            Assert.Equal(RunningApplication.Editor | RunningApplication.PPTAddin, running.BlockingApplications);
            // With both Editor and PPTAddin set, the add-in text is expected, replacing the editor
            // text asserted earlier.
            Assert.Equal(Resources.PPTAddinInUseDialog_BodyTextBlock, running.CSRunningText);
            Assert.Contains("CSRunningText", raised);
        }

        [Fact]
        public void FilesInUseListsTheNamesAndCancelsOnlyWhenTheUserConfirms()
        {
            // Only the entries at indices 1 and 3 are expected in FilesInUse; the trailing "9" at
            // index 4 does not appear.
            var filesInUse = new FilesInUseViewModel(_bootstrapper, new[] { "1234", "Editor", "5678", "Recorder", "9" });
            Assert.Equal(new[] { "Editor", "Recorder" }, filesInUse.FilesInUse);

            // Cancel asks the engine through Cancel(); with CancelAccepted false the dialog result
            // must stay null.
            filesInUse.CancelCommand.Execute(null);
            Assert.Null(filesInUse.DialogResult);

            _bootstrapper.CancelAccepted = true;
            filesInUse.CancelCommand.Execute(null);
            Assert.False(filesInUse.DialogResult);

            // Choosing Ignore and confirming with OK must set the dialog result to true.
            filesInUse.FilesInUseOption = FilesInUseOption.Ignore;
            filesInUse.OKCommand.Execute(null);
            Assert.True(filesInUse.DialogResult);
        }

        [Fact]
        public void ErrorMessagesAreFilledFromTheirArguments()
        {
            var retriever = new ErrorMessageRetriever();

            // Expected texts come from the resources: code 1308 puts its first argument in place
            // of [1], code 32 fills [ProductName] without any arguments, and an unmapped code
            // falls back to Unknown_Error.
            Assert.Equal(Resources.Error_1308.Replace("[1]", @"C:\setup.cab"), retriever.GetErrorMessageForErrorCode(1308, new[] { @"C:\setup.cab" }));
            Assert.Equal(Resources.Error_32.Replace("[ProductName]", "Camtasia"), retriever.GetErrorMessageForErrorCode(32, new string[0]));
            Assert.Equal(Resources.Unknown_Error, retriever.GetErrorMessageForErrorCode(4242, new[] { "x" }));
        }

        [Fact]
        public void ErrorChoicesFollowTheEngineHintAndAnswer()
        {
            var retriever = new ErrorMessageRetriever();

            // Raw UI hint values go in and the expected button sets are pinned; the
            // DialogResult-to-Result mapping is checked for Retry and Cancel.
            Assert.Equal(MessageBoxButtons.RetryCancel, retriever.GetMessageBoxButtonsForUIHint(0x25));
            Assert.Equal(MessageBoxButtons.OK, retriever.GetMessageBoxButtonsForUIHint(0x0F));
            Assert.Equal(Result.Retry, retriever.GetWixResultForDialogResult(DialogResult.Retry));
            Assert.Equal(Result.Cancel, retriever.GetWixResultForDialogResult(DialogResult.Cancel));
        }
    }
}
