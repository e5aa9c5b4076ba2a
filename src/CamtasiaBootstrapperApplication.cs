/*
 * Drives a WiX bootstrapper from start to exit: it reads the command line into engine variables,
 * allows only one running copy per MSI product code, runs detection, chooses a UI culture, checks
 * whether setup may go on, and then plans and applies the chosen action. Two threads share the
 * work. The thread that enters Run becomes the WPF UI thread once it reaches Dispatcher.Run, while
 * engine callbacks arrive on the engine's thread and reach the window through its Dispatcher. Two
 * one-shot events make detection and culture selection take turns: RunSingleInstance waits for
 * OnDetectComplete, and OnDetectComplete then waits for the culture to be set. Installer options
 * are kept as engine string variables through GetString and SetString, and the "1" and "0" flags
 * are shared between the UI getters and setters and the planning callbacks.
 */
using CamtasiaBA.DataTypes;
using CamtasiaBA.Helpers;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Localization;
using CamtasiaBA.Properties;
using CamtasiaBA.ViewModel;
using CamtasiaBA.Windows;
using EditionConstantsCS;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using NeverTranslateNS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace CamtasiaBA
{
    public class CamtasiaBootstrapperApplication : BootstrapperApplication, ICamtasiaBootstrapperApplication
    {
        /// <summary>
        /// Win32 error codes. Callbacks compare them with the low 16 bits of an engine HRESULT
        /// taken by HRESULT_CODE, or with a raw error code such as ErrorEventArgs.ErrorCode.
        /// </summary>
        public enum ErrorCode
        {
            ERROR_SUCCESS = 0,
            ERROR_FILE_NOT_FOUND = 2,
            ERROR_INSTALL_USEREXIT = 1602,
            ERROR_INSTALL_FAILURE = 1603,
            ERROR_SUCCESS_REBOOT_INITIATED = 1641,
            ERROR_SUCCESS_REBOOT_REQUIRED = 3010,
            ERROR_SYSTEM_REQUIREMENTS = 5100,
        }

        // Members
        private InstallerMainWindow              _window = null;
        /// <summary>
        /// Set by OnDetectComplete and waited on by RunSingleInstance. It is used once and then
        /// disposed, so it can't be reset for a second detection.
        /// </summary>
        private readonly ManualResetEventSlim    _engineDetectResetEvent = new ManualResetEventSlim();
        /// <summary>
        /// Set by SetApplicationCulture and waited on by OnDetectComplete. This holds the engine
        /// thread until the culture is chosen, so the UI and the launch-condition messages are
        /// built in the right language.
        /// </summary>
        private readonly ManualResetEventSlim    _setCultureEvent = new ManualResetEventSlim();
        /// <summary>
        /// Becomes true once the main package reports its always-present feature as Local.
        /// OnDetectMsiFeature only acts on the add-in feature's Absent state after this flag is
        /// set.
        /// </summary>
        private bool                             _detectedCSFeatureInstalled = false;
        /// <summary>
        /// Version from the last OnDetectRelatedBundle callback. VerifyExistingVersion prefers it
        /// over _detectedRelatedMSI.
        /// </summary>
        private Version                          _detectedRelatedBundle = null;
        private Version                          _detectedRelatedMSI = null;
        /// <summary>
        /// Once set by any related bundle or MSI reported as a downgrade, it stays true.
        /// VerifyDowngrade then blocks a plain Install.
        /// </summary>
        private bool                             _isDowngrade = false;
        /// <summary>
        /// True for every display mode except Full, for example passive or none. In those modes the
        /// window is never shown, and failures quit the engine instead of showing the error panel.
        /// </summary>
        private bool                             _isQuietInstall = false;
        /// <summary>
        /// Last OverallPercentage seen by OnExecuteProgress, so that the UI is only updated when
        /// the percentage changes.
        /// </summary>
        private int                              _currentProgress = 0;
        /// <summary>
        /// The unchecked cast keeps the bit pattern, so E_ABORT is a negative int that can be
        /// compared directly with the HRESULT in ApplyCompleteEventArgs.Status.
        /// </summary>
        public const int                         E_ABORT = unchecked((int)0x80004004);
        private BootstrapperApplicationData      _bootstrapperApplicationData;
        private WixStringLocalizer               _wixStringLocalizer;
        private ApplicationCultureDecider        _cultureDecider;
        private ApplicationCultureModifier       _cultureModifier;

        // Properties
        public Int32 ExitCode { get; set; }
        /// <summary>
        /// Taken from ApplyCompleteEventArgs.Restart when apply ends. RequiresRestart reports it to
        /// the UI.
        /// </summary>
        public bool IsRestartRequired { get; set; }
        /// <summary>
        /// When this is true, OnShutdown replaces the engine's result with Restart.
        /// </summary>
        public bool RestartOnExit { get; set; }
        /// <summary>
        /// Value of the TSC_LANG argument on the command line, or null if there was none. It goes
        /// to the culture decider next to the TSC_LANG engine variable.
        /// </summary>
        public String CommandLineLang { get; set; }

        /// <summary>
        /// Builds the culture and localization helpers. The culture modifier is shared between the
        /// language selector and SetApplicationCulture, so both change the culture through the same
        /// object.
        /// </summary>
        private void InitializeDependencies()
        {
            _cultureModifier = new ApplicationCultureModifier();
            var languageSelector = new Helpers.LanguageSelector(_cultureModifier);
            _cultureDecider = new ApplicationCultureDecider(new EditionConstantsWrapper(),
                                                            new SupportedLanguageProvider(),
                                                            new MachineCultureRetriever(),
                                                            languageSelector);
            _wixStringLocalizer = new WixStringLocalizer(new WixLocalizationStringsLoader());
        }

        /// <summary>
        /// The whole run happens here. It parses arguments and loads the application data, then
        /// takes a machine-wide mutex and runs the UI and engine loop inside it. Finally it quits
        /// the engine with ExitCode. RunSingleInstance blocks inside Dispatcher.Run, so the mutex
        /// stays held for the whole install.
        /// </summary>
        protected override void Run()
        {
            InitializeDependencies();

            try
            {
                // Parse the command line
                PassCommandLineArgs();

                // Needs this.Command, so it comes after argument parsing. Every later branch
                // between UI and quiet behaviour reads this flag.
                _isQuietInstall = (this.Command.Display != Display.Full);

                // This is the last step in the try, so any exception above leaves
                // _bootstrapperApplicationData null, and the check below then quits with
                // ERROR_INSTALL_FAILURE.
                _bootstrapperApplicationData = Helpers.BootstrapperApplicationDataLoader.Load();
            }
            catch (Exception ex)
            {
                // The exception text is shown in a message box here even when the run is quiet.
                MessageBox.Show(ex.ToString());
            }

            // Without the application data there is no product code and nothing to install, so
            // setup ends with a failure.
            if (_bootstrapperApplicationData == null)
            {
                this.Engine.Quit((int)ErrorCode.ERROR_INSTALL_FAILURE);
                return;
            }

            // The Global\ prefix puts the mutex in the global kernel namespace, so a second copy
            // in another session that uses the same product code finds the existing mutex.
            string mutexName = NeverTranslateClass.NeverTranslate(@"Global\" + _bootstrapperApplicationData.GetMSIProductCode());
            bool mutexCreated = false;
            
            try
            {
                // Grants full control to the Everyone SID so that processes running under other
                // accounts can open the same named mutex, rather than failing to open it.
                MutexAccessRule rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);

                MutexSecurity mutexSecurity = new MutexSecurity();
                mutexSecurity.AddAccessRule(rule);

                // initiallyOwned is true. mutexCreated comes back true only when this call made
                // the mutex, and false when another process already has it, in which case nothing
                // is run.
                using (Mutex mutex = new Mutex(true, mutexName, out mutexCreated, mutexSecurity))
                {
                    if (mutexCreated)
                    {
                        RunSingleInstance();
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches failures from building the mutex and from RunSingleInstance itself.
                // The two cases are told apart by whether mutexCreated was already true.
                this.Engine.Log(LogLevel.Standard, NeverTranslateClass.NeverTranslate("Exception occurred: " + ex.Message));

                if (!mutexCreated)
                {
                    this.Engine.Log(LogLevel.Standard, NeverTranslateClass.NeverTranslate("Exception occurred but since install did not occur, just to be safe, we will actually launch the setup"));

                    // Setting the flag before the fallback run keeps the finally block below from
                    // reporting an install already in progress.
                    mutexCreated = true;
                    RunSingleInstance();
                }
            }
            finally
            {
                // Reached with mutexCreated false only when an existing mutex was found. In that
                // case the user is told (in UI mode) and the exit code becomes 1.
                if (!mutexCreated)
                {
                    this.Engine.Log(LogLevel.Error, NeverTranslateClass.NeverTranslate("There is already an installation in progress, not installing the application."));

                    if (!_isQuietInstall)
                    {
                        MessageBox.Show(string.Format(Resources.InstallAlreadyInProgress, "Camtasia 2020"),
                                "ObsaDex Camtasia 2020");
                    }

                    ExitCode = 1;
                }
            }

            // We should not need to get here but if for some reason we do we need to make sure we exit
            this.Engine.Quit(ExitCode);
        }

        /// <summary>
        /// Creates the window on this thread, starts detection, and waits for OnDetectComplete to
        /// signal. It then decides the culture, which releases OnDetectComplete, and hands this
        /// thread to the WPF dispatcher loop until it is shut down.
        /// </summary>
        private void RunSingleInstance()
        {
            // Setup UI thread to handle displaying our custom UI
            _window = new InstallerMainWindow(this);

            // Start detection phase after creating window so messages go to it
            this.Engine.Detect();

            // Wait for signal that command line has been parsed, dependencies have been defaulted,
            // and detection is complete so we can safely default and publish other variables for consumption.
            _engineDetectResetEvent.Wait();
            // Only one wait ever happens on this event, so disposing it right away is fine.
            // Calling RunSingleInstance a second time would touch a disposed event.
            _engineDetectResetEvent.Dispose();

            // Must run after the detection wait because it reads TSC_LANG, which detection and
            // command-line parsing may have set. Its final Set on _setCultureEvent is what lets
            // OnDetectComplete go on.
            bool keepRunning = SetApplicationCulture();
            if (!keepRunning)
            {
                // A null culture means the user did not pick a language, so setup quits with 0.
                // Dispatcher.Run below is still entered.
                this.Engine.Quit(0);
            }
            else if (!_isQuietInstall)
            {
                _window.Show();
            }

            // Turn over control to main thread message handler
            Dispatcher.Run();
        }

        /// <summary>
        /// Asks the decider for the install culture from the command-line value, the TSC_LANG
        /// variable, and the quiet flag. A result is written both to the engine variable and to the
        /// thread culture. The event is set on every path, including a null result, so
        /// OnDetectComplete is never left waiting.
        /// </summary>
        private bool SetApplicationCulture()
        {
            // GetString returns null when TSC_LANG is not defined, and the decider receives that
            // null as is.
            var installLanguage = _cultureDecider.DecideApplicationCulture(CommandLineLang, GetString(Constants.TSC_LANG), _isQuietInstall);
            bool canProceedInstallation = installLanguage != null;

            if (installLanguage != null)
            {
                SetInstallLanguage(installLanguage);
                _cultureModifier.SetApplicationCulture(installLanguage);
            }

            _setCultureEvent.Set();

            return canProceedInstallation;
        }

        /// <summary>
        /// Switches the window to the progress panel without waiting for the UI thread. The cancel
        /// check then lets a pending user cancel replace the engine's result before apply starts.
        /// </summary>
        protected override void OnApplyBegin(ApplyBeginEventArgs args)
        {
            _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
            {
                _window.ViewModel.CurrentInstallState = InstallState.Progress;
                _window.SetupProgressPanelState();
            }));
            args.Result = _window.CheckForCancelMessage(args.Result);
            base.OnApplyBegin(args);
        }

        /// <summary>
        /// Runs only during a fresh install. It changes the progress message to the package that is
        /// starting: the .NET package gets its own state and a timer-driven progress bar, and the
        /// main 64-bit package gets the main install state.
        /// </summary>
        protected override void OnExecutePackageBegin(ExecutePackageBeginEventArgs args)
        {
            // If the bundle is being installed, update the progress bar's message as the MSI begins
            if (GetBootstrapperInternalState().Equals(Constants.InternalState_Install, StringComparison.Ordinal))
            {
                _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate()
                {
                    // If the dotnet is being installed, update the progress bar's message accordingly
                    if (args.PackageId.Equals(Constants.DotNetPackageId, StringComparison.Ordinal))
                    {
                        _window.ViewModel.ProgressVM.ProgressState = ProgressState.InstallDotNet;
                        _window.ViewModel.ProgressVM.StartFakeProgressTimerIfNecessary();
                    }

                    if (args.PackageId.Equals(Constants.CamtasiaInstaller64PackageId, StringComparison.Ordinal))
                    {
                        _window.ViewModel.ProgressVM.ProgressState = ProgressState.InstallCamtasia;
                    }
                }));
            }
        }

        /// <summary>
        /// After install, modify or repair, it looks at how the .NET package ended. Success,
        /// including either reboot code, sets FORCE_DOTNET_ALREADY_INSTALLED to "1". Any other code
        /// shows a .NET failure panel with the code and a redirect link, unless an error is already
        /// on screen.
        /// </summary>
        protected override void OnExecutePackageComplete(ExecutePackageCompleteEventArgs args)
        {
            String state = GetBootstrapperInternalState();
            if (state.Equals(Constants.InternalState_Install, StringComparison.Ordinal) || state.Equals(Constants.InternalState_Modify, StringComparison.Ordinal) || state.Equals(Constants.InternalState_Repair, StringComparison.Ordinal))
            {
                if (args.PackageId.Equals(Constants.DotNetPackageId, StringComparison.Ordinal))
                {
                    // The package status is an HRESULT, so only the low word is compared. For
                    // example, 0x80070BC2 & 0xFFFF is 0x0BC2, which is 3010,
                    // ERROR_SUCCESS_REBOOT_REQUIRED, and counts as success.
                    Int32 exitCode = HRESULT_CODE(args.Status);
                    if (exitCode == (int)ErrorCode.ERROR_SUCCESS || exitCode == (int)ErrorCode.ERROR_SUCCESS_REBOOT_INITIATED || exitCode == (int)ErrorCode.ERROR_SUCCESS_REBOOT_REQUIRED)
                    {
                        this.SetString(Constants.FORCE_DOTNET_ALREADY_INSTALLED, NeverTranslateClass.NeverTranslate("1"));
                    }
                    else
                    {
                        // The HasError check inside the delegate keeps the first error panel on
                        // screen, so a later failure does not overwrite it.
                        _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                        {
                            if (!_window.HasError)
                            {
                                _window.ViewModel.ErrorMessageVM.ErrorCode = String.Format(Resources.ErrorMessageDialog_ErrorTextBlock, exitCode);
                                _window.ViewModel.ErrorMessageVM.ErrorMessage = String.Format(Resources.ErrorMessageDialog_DotNetInstallFailed, GetDotNetDisplayName(), CamtasiaRedirects.RedirectHelper.FormRedirectUri(CamtasiaRedirects.CamtasiaURLTargets.TSC_URL_TARGET_CAMSTUDIO_NET_INSTALL_FAILURE));

                                _window.HasError = true;
                                _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                            }
                        }));
                    }
                }
            }

            base.OnExecutePackageComplete(args);
        }

        /// <summary>
        /// Keeps the low 16 bits of an HRESULT, which is where a Win32 error code wrapped by
        /// HRESULT_FROM_WIN32 sits. For example, 0x80070643 gives 0x643, which is 1603.
        /// </summary>
        private Int32 HRESULT_CODE(Int32 hresult)
        {
            return (hresult & 0xFFFF);
        }

        /// <summary>
        /// Saves the final status and restart need, then picks the last panel. A non-negative
        /// status leads to Finished, E_ABORT or a user-exit code leads to Finished marked as
        /// cancelled, and anything else leads to the error panel. In a quiet run it quits with the
        /// status instead.
        /// </summary>
        protected override void OnApplyComplete(ApplyCompleteEventArgs args)
        {
            ExitCode = args.Status;
            IsRestartRequired = (args.Restart == ApplyRestart.RestartRequired);
            if (!_isQuietInstall)
            {
                // An HRESULT of zero or more means success, so the Finished panel is shown unless
                // an earlier callback already showed an error.
                if (ExitCode >= 0)
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        if (!_window.HasError)
                        {
                            _window.CloseCancelWindow();
                            _window.ViewModel.CurrentInstallState = InstallState.Finished;
                            _window.SetupFinishedPanelState();
                        }
                    }));
                }
                else if (ExitCode == E_ABORT || HRESULT_CODE(ExitCode) == (int)ErrorCode.ERROR_INSTALL_USEREXIT)
                {
                    // The state is set to Cancel before the panel is built, so the Finished panel
                    // can tell a cancelled run from a completed one by reading that variable.
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Cancel);

                        _window.CloseCancelWindow();
                        _window.ViewModel.CurrentInstallState = InstallState.Finished;
                        _window.SetupFinishedPanelState();
                    }));
                }
                else
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        if (!_window.HasError)
                        {
                            // Win32Exception turns the low-word code into the system's message
                            // text. The generic message and the bundle log path are used only when
                            // that text is empty.
                            string msiErrorMessage = new System.ComponentModel.Win32Exception(HRESULT_CODE(ExitCode)).Message;
                            if (String.IsNullOrEmpty(msiErrorMessage))
                            {
                                _window.ViewModel.ErrorMessageVM.ErrorCode = Resources.ErrorMessageDialog_GenericErrorTextBlock;
                                _window.ViewModel.ErrorMessageVM.ErrorMessage = String.Format(Resources.ErrorMessageDialog_GeneralError, "Camtasia 2020");
                                _window.ViewModel.ErrorMessageVM.LogFile = this.Engine.StringVariables.Contains(Constants.WixBundleLog) ? this.Engine.StringVariables[Constants.WixBundleLog] : String.Empty;
                            }
                            else
                            {
                                _window.ViewModel.ErrorMessageVM.ErrorCode = String.Format(Resources.ErrorMessageDialog_ErrorTextBlock, HRESULT_CODE(ExitCode));
                                _window.ViewModel.ErrorMessageVM.ErrorMessage = msiErrorMessage;
                            }

                            _window.HasError = true;
                            _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                        }
                    }));
                }
            }
            else
            {
                // Quiet runs have no panel to show, so the apply status becomes the process exit
                // code directly.
                this.Engine.Quit(ExitCode);
            }

            //close all frame to make sure application exit while not display UI
            Dispatcher.ExitAllFrames();

            base.OnApplyComplete(args);
        }

        /// <summary>
        /// Keeps the version of the related bundle reported last, and marks a downgrade when the
        /// engine plans the relation as one.
        /// </summary>
        protected override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
        {
            _detectedRelatedBundle = args.Version;

            if (args.Operation == RelatedOperation.Downgrade)
            {
                _isDowngrade = true;
            }
        }

        /// <summary>
        /// Only related MSIs whose package id starts with the main 64-bit package id are counted.
        /// Their version is the fallback for VerifyExistingVersion when no related bundle was
        /// found.
        /// </summary>
        protected override void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args)
        {
            if (!args.PackageId.StartsWith(Constants.CamtasiaInstaller64PackageId, StringComparison.Ordinal))
            {
                return;
            }

            _detectedRelatedMSI = args.Version;

            if (args.Operation == RelatedOperation.Downgrade)
            {
                _isDowngrade = true;
            }
        }

        /// <summary>
        /// For the main package, it records whether the always-present feature is installed. If it
        /// is, and the add-in feature is absent, the add-in flag is set to "0" so that
        /// OnPlanMsiFeature keeps it absent during a later modify.
        /// </summary>
        protected override void OnDetectMsiFeature(DetectMsiFeatureEventArgs args)
        {
            if (args.PackageId.StartsWith(Constants.CamtasiaInstaller64PackageId, StringComparison.Ordinal))
            {
                // This depends on the order of feature callbacks: the add-in check below only
                // takes effect if this feature was reported before the add-in feature.
                if (args.FeatureId == Constants.CamtasiaAlwaysPresentFeature && args.State == FeatureState.Local)
                {
                    _detectedCSFeatureInstalled = true;
                }

                if (_detectedCSFeatureInstalled && args.FeatureId == Constants.Camtasia_Power_Point_Add_In && args.State == FeatureState.Absent)
                {
                    // If password protected then power point plugin does not get installed, so disable it manually for "modify" so it does not get reinstalled
                    SetString(Constants.TSC_FEATURE_POWER_POINT_ADD_IN, NeverTranslateClass.NeverTranslate("0"));
                }
            }

            base.OnDetectMsiFeature(args);
        }

        /// <summary>
        /// Turns the main package's detected state plus the launch action into the internal state
        /// that the rest of the class branches on. Callbacks for other packages leave the state as
        /// it is.
        /// </summary>
        protected override void OnDetectPackageComplete(DetectPackageCompleteEventArgs args)
        {
            if (!args.PackageId.StartsWith(Constants.CamtasiaInstaller64PackageId, StringComparison.Ordinal))
            {
                return;
            }

            // Present and Obsolete both mean some version is on the machine. Absent or any other
            // state makes the run count as a fresh install.
            if (PackageState.Present.Equals(args.State) || PackageState.Obsolete.Equals(args.State))
            {
                switch (this.Command.Action)
                {
                    case LaunchAction.Modify:
                        SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Modify);
                        break;

                    case LaunchAction.Repair:
                        SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Repair);
                        break;

                    // An Install launch over an existing package falls into the same Uninstall
                    // state as an Uninstall launch. OnDetectComplete then tells them apart by
                    // Command.Action, showing the Change panel for Install and the Uninstall panel
                    // for Uninstall.
                    case LaunchAction.Uninstall:
                    case LaunchAction.Install:
                        SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Uninstall);
                        break;
                }
            }
            else
            {
                SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Install);
            }
        }

        /// <summary>
        /// Runs on the engine thread after all detect callbacks. It sends the feature switch on,
        /// signals RunSingleInstance, waits for the culture, starts UI setup, and runs the four
        /// checks in order, stopping at the first failure. It then either shows the panel for the
        /// internal state or, in quiet mode, starts planning straight away.
        /// </summary>
        protected override void OnDetectComplete(DetectCompleteEventArgs args)
        {
            // Only a fresh install copies the add-in command-line switch into the feature flag.
            // Modify keeps whatever OnDetectMsiFeature found.
            if (string.CompareOrdinal(GetBootstrapperInternalState(), Constants.InternalState_Install) == 0)
            {
                PropagateCommandLineFeatureSwitchesToFeatureProperties();
            }

            _engineDetectResetEvent.Set();

            // This waits for SetApplicationCulture on the UI thread, so any message localized
            // below uses the chosen culture.
            _setCultureEvent.Wait();
            _setCultureEvent.Dispose();

            // Queued at Background priority before the checks. Operations of equal priority run in
            // order, so the synchronous read in VerifyBlockingApplications runs after the view
            // model has been set up.
            InitializeUIBasedOnProperties();

            // Each check shows its own error panel or quits on failure, so a false result just
            // returns without planning anything.
            var launchConditionsSucceeded = VerifyLaunchConditions();         
            if (!launchConditionsSucceeded) return;

            var existingVersionsCompatible = VerifyExistingVersion();
            if (!existingVersionsCompatible) return;

            var downgradeReadyToInstall = VerifyDowngrade();
            if (!downgradeReadyToInstall) return;

            var noBlockingApplications = VerifyBlockingApplications();
            if (!noBlockingApplications) return;

            // No reason to block the detection thread while waiting for the user to express the desired state.
            if (string.CompareOrdinal(GetBootstrapperInternalState(), Constants.InternalState_Install) == 0)
            {
                if (!_isQuietInstall)
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.Install;
                    }));
                }
                else
                {
                    Install();
                }
            }
            else if (string.CompareOrdinal(GetBootstrapperInternalState(), Constants.InternalState_Uninstall) == 0)
            {
                if (!_isQuietInstall)
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        _window.ViewModel.CurrentInstallState = (this.Command.Action == LaunchAction.Uninstall ? InstallState.Uninstall : InstallState.Change);
                    }));
                }
                else
                {
                    if (this.Command.Action == LaunchAction.Uninstall)
                    {
                        Uninstall();
                    }
                    else
                    {
                        // A quiet Install launch over an existing package plans nothing and exits
                        // with success.
                        this.Exit((int)ErrorCode.ERROR_SUCCESS);
                    }
                }
            }
            else if (string.CompareOrdinal(GetBootstrapperInternalState(), Constants.InternalState_Modify) == 0)
            {
                if (!_isQuietInstall)
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.Change;
                    }));
                }
                else
                {
                    Modify();
                }
            }
            else if (string.CompareOrdinal(GetBootstrapperInternalState(), Constants.InternalState_Repair) == 0)
            {
                if (!_isQuietInstall)
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.Change;
                    }));
                }
                else
                {
                    Repair();
                }
            }
        }

        /// <summary>
        /// Turns an engine error into either a choice box or the error panel. A user-exit error is
        /// answered Ok at once, so a cancel is not reported as a failure.
        /// </summary>
        protected override void OnError(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs args)
        {
            if (args.ErrorCode == (int)ErrorCode.ERROR_INSTALL_USEREXIT)
            {
                args.Result = Result.Ok;
                return;
            }

            ErrorMessageRetriever errorMessageRetriever = new ErrorMessageRetriever();
            System.Windows.Forms.MessageBoxButtons msgBoxButtonsType = errorMessageRetriever.GetMessageBoxButtonsForUIHint(args.UIHint);
            String message = errorMessageRetriever.GetErrorMessageForErrorCode(args.ErrorCode, args.Data);
            // Errors that want a choice, such as retry or cancel, block the engine thread on a
            // synchronous modal box until the user answers; a quiet run keeps the engine's
            // recommended result instead. Errors with only OK switch to the error panel
            // asynchronously.
            if (msgBoxButtonsType != System.Windows.Forms.MessageBoxButtons.OK && !_isQuietInstall)
            {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;
                
                _window.Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    // Wraps the WPF window's handle in a WinForms NativeWindow so the WinForms
                    // MessageBox is owned by, and modal to, the installer window. The handle is
                    // released afterwards so the wrapper does not stay attached to the window.
                    System.Windows.Forms.NativeWindow window = new System.Windows.Forms.NativeWindow();
                    window.AssignHandle(new WindowInteropHelper(_window).Handle);

                    result = System.Windows.Forms.MessageBox.Show(window, message,
                                                                  "ObsaDex Camtasia 2020",
                                                                  msgBoxButtonsType, System.Windows.Forms.MessageBoxIcon.Error);

                    window.ReleaseHandle();
                }));
               
                // result keeps its None value if the delegate never assigned it, and the retriever
                // maps whatever value it holds to the engine's Result.
                args.Result = errorMessageRetriever.GetWixResultForDialogResult(result);
                return;
            }

            // This path is taken for OK-only hints and for every quiet-run error. args.Result is
            // not changed, so the engine's own default stands.
            _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
            {
                _window.HasError = true;
                _window.ViewModel.ErrorMessageVM.ErrorCode = String.Format(Resources.ErrorMessageDialog_ErrorTextBlock, args.ErrorCode);
                _window.ViewModel.ErrorMessageVM.ErrorMessage = message;
                _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
            }));
        }

        /// <summary>
        /// Sends an update to the UI only when the overall percentage changes and no error is on
        /// screen. For example, reports of 40, 40 and 41 lead to two updates. The cancel check runs
        /// on every call.
        /// </summary>
        protected override void OnExecuteProgress(ExecuteProgressEventArgs args)
        {
            if (!_window.HasError && args.OverallPercentage != _currentProgress)
            {
                _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                {
                    _window.ViewModel.CurrentInstallState = InstallState.Progress;
                    _window.IsWorking = true;
                    _window.ViewModel.ProgressVM.ExecuteProgressChanged(args.OverallPercentage);
                }));
            }

            // Recorded even when the UI update was skipped because of an error, so the change test
            // always compares with the last reported value.
            _currentProgress = args.OverallPercentage;
            args.Result = _window.CheckForCancelMessage(args.Result);
            base.OnExecuteProgress(args);
        }

        /// <summary>
        /// Asks the user how to deal with files in use by blocking on a modal dialog on the UI
        /// thread. Quiet runs and the .NET package are answered Ok without asking.
        /// </summary>
        protected override void OnExecuteFilesInUse(ExecuteFilesInUseEventArgs args)
        {
            if (_isQuietInstall || args.PackageId.Equals(Constants.DotNetPackageId, StringComparison.Ordinal))
            {
                args.Result = Result.Ok;
                return;
            }

            // Invoke is synchronous, so the engine thread waits here until the dialog closes and
            // args.Result has been set.
            _window.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
                {
                    FilesInUseWindow window = new FilesInUseWindow(this, args.Files);
                    if (window.ShowDialog() == true)
                    {
                        // Closing the applications automatically maps to Ok and the other option maps
                        // to Ignore. Closing the dialog in any other way cancels.
                        args.Result = window.FilesInUseOptionSelected == FilesInUseOption.AutoClose ? Result.Ok : Result.Ignore;
                    }
                    else
                    {
                        args.Result = Result.Cancel;
                    }
                }));
        }

        /// <summary>
        /// Changes a repair request for the .NET package to None, so repairing the bundle never
        /// runs the .NET package again.
        /// </summary>
        protected override void OnPlanPackageBegin(PlanPackageBeginEventArgs args)
        {
            if ((args.State == RequestState.Repair) && (args.PackageId.Equals(Constants.DotNetPackageId, StringComparison.Ordinal)))
            {
                args.State = RequestState.None;
            }
        }

        /// <summary>
        /// Called once planning ends. IsWorking is set before Apply is called, so the window
        /// already counts as busy when apply callbacks begin.
        /// </summary>
        protected override void OnPlanComplete(PlanCompleteEventArgs args)
        {
            // Apply starts only after planning succeeds. A failed plan quits with its status.
            if (args.Status >= 0)
            {
                this._window.IsWorking = true;
                // IntPtr.Zero passes no parent window handle to the engine.
                this.Engine.Apply(IntPtr.Zero);
            }
            else
            {
                this.Engine.Quit(args.Status);
            }

            base.OnPlanComplete(args);
        }

        /// <summary>
        /// During install or modify, every feature of the main package is requested Local. The one
        /// exception is the add-in feature, which is requested Absent when its flag is "0". Repair
        /// and uninstall keep the engine's choices.
        /// </summary>
        protected override void OnPlanMsiFeature(PlanMsiFeatureEventArgs args)
        {
            if (args.PackageId.StartsWith(Constants.CamtasiaInstaller64PackageId, StringComparison.Ordinal))
            {
                if (string.Compare(GetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE), Constants.InternalState_Install) == 0 || string.Compare(GetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE), Constants.InternalState_Modify) == 0)
                {
                    args.State = FeatureState.Local;
                    // Only a flag of exactly "0" removes the add-in. A missing variable compares
                    // as not equal, so the add-in stays Local.
                    if (args.FeatureId == Constants.Camtasia_Power_Point_Add_In && string.Compare(GetString(Constants.TSC_FEATURE_POWER_POINT_ADD_IN), NeverTranslateClass.NeverTranslate("0")) == 0)
                    {
                        args.State = FeatureState.Absent;
                    }
                }
            }

            base.OnPlanMsiFeature(args);
        }

        /// <summary>
        /// Lets a pending user cancel take effect during general progress reports.
        /// </summary>
        protected override void OnProgress(ProgressEventArgs args)
        {
            args.Result = _window.CheckForCancelMessage(args.Result);
            base.OnProgress(args);
        }

        /// <summary>
        /// The .NET payload is always set to be downloaded rather than looked for locally. The
        /// cancel check then receives that result and may replace it with a cancel.
        /// </summary>
        protected override void OnResolveSource(ResolveSourceEventArgs args)
        {
            if (!String.IsNullOrEmpty(args.PayloadId) && args.PayloadId.StartsWith(Constants.DotNetPackageId, StringComparison.Ordinal))
            {
                args.Result = Result.Download;
            }
            args.Result = _window.CheckForCancelMessage(args.Result);
            base.OnResolveSource(args);
        }

        /// <summary>
        /// During a fresh install, a download of the .NET package switches the progress message to
        /// its download state and starts the timer-driven progress. Cache of other packages only
        /// gets the cancel check.
        /// </summary>
        protected override void OnCacheAcquireBegin(CacheAcquireBeginEventArgs args)
        {
            if (GetBootstrapperInternalState().Equals(Constants.InternalState_Install, StringComparison.Ordinal))
            {
                _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                {
                    if (args.PackageOrContainerId.Equals(Constants.DotNetPackageId, StringComparison.Ordinal) && (args.Operation == CacheOperation.Download))
                    {
                        _window.ViewModel.ProgressVM.ProgressState = ProgressState.DownloadDotNet;
                        _window.ViewModel.ProgressVM.StartFakeProgressTimerIfNecessary();
                    }
                }));
            }

            args.Result = _window.CheckForCancelMessage(args.Result);
        }

        protected override void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args)
        {
            args.Result = _window.CheckForCancelMessage(args.Result);
        }

        protected override void OnCacheAcquireComplete(CacheAcquireCompleteEventArgs args)
        {
            // Any non-zero status for the .NET package counts as a failed download, except a user
            // exit, which is left to OnApplyComplete to show as a cancel.
            if (args.Status != 0 && HRESULT_CODE(args.Status) != (int)ErrorCode.ERROR_INSTALL_USEREXIT && args.PackageOrContainerId.Equals(Constants.DotNetPackageId, StringComparison.Ordinal))
            {
                _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                {
                    if (!_window.HasError)
                    {
                        _window.ViewModel.ErrorMessageVM.ErrorMessage = String.Format(Resources.ErrorMessageDialog_DotNetDownloadFailed, GetDotNetDisplayName());
                        
                        _window.HasError = true;
                        _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                    }
                }));
            }

            args.Result = _window.CheckForCancelMessage(args.Result);
        }

        /// <summary>
        /// A file-not-found status while caching, together with a bundle source path that no longer
        /// exists, is shown as a missing-source message naming that path, rather than the bare
        /// error code.
        /// </summary>
        protected override void OnCachePackageComplete(CachePackageCompleteEventArgs args)
        {
            // Detect whether the local media has been moved or deleted. This will prevent a confusing error
            // later in the process.
            String originalSource = this.Engine.StringVariables.Contains(NeverTranslateClass.NeverTranslate("WixBundleOriginalSource")) ? this.Engine.StringVariables[NeverTranslateClass.NeverTranslate("WixBundleOriginalSource")] : String.Empty;
            // The File.Exists check runs on the engine thread, and an empty source value skips it.
            if (HRESULT_CODE(args.Status) == (int)ErrorCode.ERROR_FILE_NOT_FOUND &&
                !String.IsNullOrEmpty(originalSource) &&
                !File.Exists(originalSource))
            {
                _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                {
                    if (!_window.HasError)
                    {
                        _window.ViewModel.ErrorMessageVM.ErrorCode = Resources.ErrorMessageDialog_GenericErrorTextBlock;
                        _window.ViewModel.ErrorMessageVM.ErrorMessage = String.Format(Resources.ErrorMessageDialog_OriginalSourceMissing, originalSource);

                        _window.HasError = true;
                        _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                    }
                }));
            }

            args.Result = _window.CheckForCancelMessage(args.Result);
        }

        /// <summary>
        /// Ends the engine with exit code 0 when the window closes.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            this.Engine.Quit(0);
        }

        /// <summary>
        /// Asks for a restart at shutdown only when the UI set RestartOnExit. Otherwise the
        /// engine's result passes through unchanged.
        /// </summary>
        protected override void OnShutdown(ShutdownEventArgs args)
        {
            args.Result = this.RestartOnExit ? Result.Restart : args.Result;

            base.OnShutdown(args);
        }

        /// <summary>
        /// Returns null both when the engine is not set and when the variable does not exist, so
        /// callers compare with literal flags instead of dereferencing the result.
        /// </summary>
        public string GetString(String stringName)
        {            
            if (this.Engine != null && this.Engine.StringVariables.Contains(stringName))
            {
                return this.Engine.StringVariables[stringName];
            }

            return null;
        }

        /// <summary>
        /// Writing to StringVariables creates the variable if needed, and does nothing when no
        /// engine is set.
        /// </summary>
        public void SetString(String stringName, String value)
        {
            if (this.Engine != null)
            {
                this.Engine.StringVariables[stringName] = value;
            }
        }

        /// <summary>
        /// Repair, Uninstall, Modify and Install only start planning. OnPlanComplete continues with
        /// Apply when planning succeeds.
        /// </summary>
        public void Repair()
        {
            if (this.Engine != null)
            {
                this.Engine.Plan(LaunchAction.Repair);
            }
        }

        public void Uninstall()
        {
            if (this.Engine != null)
            {
                this.Engine.Plan(LaunchAction.Uninstall);
            }
        }

        public void Modify()
        {
            if (this.Engine != null)
            {
                this.Engine.Plan(LaunchAction.Modify);
            }
        }

        public void Install()
        {
            if (this.Engine != null)
            {
                this.Engine.Plan(LaunchAction.Install);
            }
        }

        /// <summary>
        /// Returns what the window's cancel prompt reports.
        /// </summary>
        public bool Cancel()
        {
            return _window.ShowCancelWindow();
        }

        /// <summary>
        /// Runs detection on the calling thread and stores the result in the view model. If
        /// anything is running, the switch to the blocking panel is queued on the UI thread. It
        /// returns true when something blocks setup.
        /// </summary>
        public bool CheckCamtasiaRunning()
        {
            _window.ViewModel.CSIsRunningVM.BlockingApplications = CamtasiaRunningHelper.DetectCamtasia();
            if (_window.ViewModel.CSIsRunningVM.BlockingApplications != RunningApplication.None)
            {
                _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                {
                    _window.ViewModel.CurrentInstallState = InstallState.CSIsRunning;
                }));
            }

            return _window.ViewModel.CSIsRunningVM.BlockingApplications != RunningApplication.None;
        }

        /// <summary>
        /// Quits the engine with the given code, or does nothing when no engine is set.
        /// </summary>
        public void Exit(int exitCode)
        {
            if (this.Engine != null)
            {
                this.Engine.Quit(exitCode);
            }
        }
        
        public String DesiredProgramFilesPath()
        {
            return GetString(Constants.ProgramFiles6432Folder);
        }

        /// <summary>
        /// Uses a ref parameter to hand back the size read from the loaded application data. That
        /// data must not be null, which Run guarantees before any UI exists.
        /// </summary>
        public void GetInstallationSize(ref Int64 lInstallSize)
        {
            lInstallSize = _bootstrapperApplicationData.GetInstallationSize();
        }

        /// <summary>
        /// True unless the flag is exactly "0". An undefined variable gives null, which does not
        /// compare equal to "0", so a missing flag counts as enabled.
        /// </summary>
        public bool IsPowerPointFeatureEnabled()
        {
            return (string.Compare(GetString(Constants.TSC_FEATURE_POWER_POINT_ADD_IN), NeverTranslateClass.NeverTranslate("0")) != 0);
        }

        public void SetPowerPointFeatureEnabled(bool enabled)
        {
            SetString(Constants.TSC_FEATURE_POWER_POINT_ADD_IN, enabled ? NeverTranslateClass.NeverTranslate("1") : NeverTranslateClass.NeverTranslate("0"));
        }

        /// <summary>
        /// Saves the culture's three-letter Windows language name, for example "ENU" for en-US, in
        /// TSC_LANG.
        /// </summary>
        public void SetInstallLanguage(CultureInfo language)
        {
            SetString(Constants.TSC_LANG, language.ThreeLetterWindowsLanguageName);
        }

        /// <summary>
        /// FormatString expands any bracketed variable references in the stored INSTALLDIR value,
        /// so the UI gets an actual path.
        /// </summary>
        public String GetInstallDir()
        {
            return this.Engine.FormatString(this.GetString(Constants.INSTALLDIR));
        }

        public void SetInstallDir(String installLocation)
        {
            this.SetString(Constants.INSTALLDIR, installLocation);
        }

        /// <summary>
        /// The desktop link, start-now and media library getters need exactly "1", so an undefined
        /// variable reads as false.
        /// </summary>
        public bool GetCreateDesktopShortcut()
        {
            return (GetString(Constants.TSC_DESKTOP_LINK) == NeverTranslateClass.NeverTranslate("1"));
        }

        public void SetCreateDesktopShortcut(bool createDesktopShortcut)
        {
            SetString(Constants.TSC_DESKTOP_LINK, createDesktopShortcut ? NeverTranslateClass.NeverTranslate("1") : NeverTranslateClass.NeverTranslate("0"));
        }

        public bool GetStartCamtasia()
        {
            return (GetString(Constants.TSC_START_NOW) == NeverTranslateClass.NeverTranslate("1"));
        }

        public void SetStartCamtasia(bool startCamtasia)
        {
            SetString(Constants.TSC_START_NOW, startCamtasia ? NeverTranslateClass.NeverTranslate("1") : NeverTranslateClass.NeverTranslate("0"));
        }

        public bool GetInstallLibrary()
        {
            return (GetString(Constants.TSC_INST_MEDIA_LIBRARY) == NeverTranslateClass.NeverTranslate("1"));
        }

        public void SetInstallLibrary(bool installLibrary)
        {
            SetString(Constants.TSC_INST_MEDIA_LIBRARY, installLibrary ? NeverTranslateClass.NeverTranslate("1") : NeverTranslateClass.NeverTranslate("0"));
        }

        /// <summary>
        /// Unlike the getters above, this tests for not "0", so an undefined variable reads as true
        /// and user data is kept.
        /// </summary>
        public bool GetKeepUserData()
        {
            return (GetString(Constants.TSC_KEEP_USER_DATA) != NeverTranslateClass.NeverTranslate("0"));
        }

        public void SetKeepUserData(bool keepUserData)
        {
            SetString(Constants.TSC_KEEP_USER_DATA, keepUserData ? NeverTranslateClass.NeverTranslate("1") : NeverTranslateClass.NeverTranslate("0"));
        }

        /// <summary>
        /// The internal state is a plain string variable. It is compared ordinally with the
        /// Constants.InternalState_ values in the engine callbacks.
        /// </summary>
        public void SetBootstrapperInternalState(string state)
        {
            SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, state);
        }

        public string GetBootstrapperInternalState()
        {
            return GetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE);
        }

        public bool RequiresRestart()
        {
            return IsRestartRequired;
        }

        public void SetShouldRestartOnExit(bool shouldRestart)
        {
            this.RestartOnExit = shouldRestart;
        }

        /// <summary>
        /// Used in the .NET failure messages. It reads the application data loaded in Run.
        /// </summary>
        public string GetDotNetDisplayName()
        {
            return _bootstrapperApplicationData.GetDotNetPackageDisplayName();
        }

        /// <summary>
        /// Evaluates each launch condition in order and stops at the first false one. UI runs show
        /// its localized message in the error panel. Quiet runs log it and quit with 1.
        /// </summary>
        private bool VerifyLaunchConditions()
        {
            foreach (BalCondition condition in _bootstrapperApplicationData.LaunchConditions)
            {
                if (!this.Engine.EvaluateCondition(condition.Condition))
                {
                    if (!_isQuietInstall)
                    {
                        _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                        {
                            _window.HasError = true;
                            // This runs inside the UI delegate, so CurrentUICulture is the UI
                            // thread's culture, which was set during culture selection.
                            _window.ViewModel.ErrorMessageVM.ErrorMessage = this.Engine.FormatString(_wixStringLocalizer.Localize(condition.Message, Thread.CurrentThread.CurrentUICulture));
                            _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                        }));
                    }
                    else
                    {
                        this.Engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Launch Condition not met, Condition: '" + condition.Condition + "', Message: '" + this.Engine.FormatString(condition.Message) + "' #@#"));
                        this.Engine.Quit(1);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Blocks setup when UpgradeUtil rejects going from the detected version to this bundle's
        /// version. If the bundle version or the detected version is missing, the check is skipped.
        /// </summary>
        private bool VerifyExistingVersion()
        {
            string wixBundleVersion = this.Engine.StringVariables.Contains(Constants.WixBundleVersion) ? this.Engine.StringVariables[Constants.WixBundleVersion] : string.Empty;
            // The version text is normalized before Version parses it.
            Version wixBundleVersionObject = (string.IsNullOrEmpty(wixBundleVersion) ? null : new Version(UpgradeUtil.NormalizeVersion(wixBundleVersion)));
            if (wixBundleVersionObject == null)
            {
                return true;
            }

            // A related bundle wins over a related MSI when both were detected.
            var detectedVersion = _detectedRelatedBundle ?? _detectedRelatedMSI;

            if (detectedVersion != null)
            {
                if (UpgradeUtil.IsSilentReleaseUpgrade(detectedVersion, wixBundleVersionObject))
                {
                    if (!_isQuietInstall)
                    {
                        _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                        {
                            _window.HasError = true;
                            _window.ViewModel.ErrorMessageVM.ErrorMessage = String.Format(Resources.ErrorMessageDialog_UninstallRequiredTextBlock, UpgradeUtil.GetMajorMinorVersionString(detectedVersion));
                            _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                        }));
                    }
                    else
                    {
                        this.Engine.Log(LogLevel.Verbose,
                                NeverTranslateClass.NeverTranslate(String.Format("#@# Incompatible existing version detected: {0}: {1}, Detected Version: {2} #@#",
                            Constants.WixBundleVersion,
                                    wixBundleVersion,
                                    detectedVersion)));

                        this.Engine.Quit(1);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only an Install launch is checked, so modify, repair and uninstall go on even when a
        /// downgrade relation was detected.
        /// </summary>
        private bool VerifyDowngrade()
        {
            if (this.Command.Action != LaunchAction.Install)
            {
                return true;
            }

            if (_isDowngrade)
            {
                if (!_isQuietInstall)
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        _window.HasError = true;
                        _window.ViewModel.ErrorMessageVM.ErrorMessage = string.Format(Resources.ErrorMessageDialog_Downgrade, "Camtasia 2020");
                        _window.ViewModel.CurrentInstallState = InstallState.ErrorMessage;
                    }));
                }
                else
                {
                    this.Engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Unsupported Downgrade Detected #@#"));
                    this.Engine.Quit(1);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the blocking-application state from the view model on the UI thread, because that
        /// is where it lives. Any blocking application shows the running-application panel in UI
        /// mode, or quits with 1 in a quiet run.
        /// </summary>
        private bool VerifyBlockingApplications()
        {
            bool bBlocking = false;
            // Synchronous Invoke keeps bBlocking from being read before the delegate has set it.
            _window.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate ()
            {
                bBlocking = _window.ViewModel.CSIsRunningVM.BlockingApplications != RunningApplication.None;
            }));
            if (bBlocking)
            {
                if (!_isQuietInstall)
                {
                    _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
                    {
                        _window.ViewModel.CurrentInstallState = InstallState.CSIsRunning;
                    }));
                }
                else
                {
                    this.Engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Camtasia is open #@#"));
                    this.Engine.Quit(1);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies every "name=value" command-line argument into an existing engine variable. String
        /// variables win over numeric ones, and unknown names are logged and skipped. Afterwards it
        /// takes out the TSC_LANG value for culture selection.
        /// </summary>
        private void PassCommandLineArgs()
        {
            // The query is lazy. The Select, including its log call, runs again each time the
            // sequence is enumerated, which happens in the foreach and again in FirstOrDefault.
            IEnumerable<KeyValuePair<string, string>> cmdArgs = this.Command.GetCommandLineArgs()
                .Select(x =>
                {
                    this.Engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# CommandLineArg: " + x + " #@#"));
                    var values = x.Split('=');
                    // Exactly one '=' is needed. "a=b=c" splits into three parts and, like an
                    // argument without '=', becomes an empty pair that the Where clause drops.
                    if (values.Count() == 2)
                    {
                        return new KeyValuePair<string, string>(values[0], values[1]);
                    }
                    else
                    {
                        return new KeyValuePair<string, string>(string.Empty, string.Empty);
                    }
                })
            .Where(x => !string.IsNullOrEmpty(x.Key) && !string.IsNullOrEmpty(x.Value));

            // Only names the engine already defines are written. No new variables are made from
            // arguments.
            Engine.Variables<String> svars = this.Engine.StringVariables;
            Engine.Variables<Int64>  nvars = this.Engine.NumericVariables;

            foreach(KeyValuePair<string, string> cmdArg in cmdArgs) 
            {
                if (svars.Contains(cmdArg.Key))
                {
                    svars[cmdArg.Key] = cmdArg.Value;
                }
                else if (nvars.Contains(cmdArg.Key) && Int64.TryParse(cmdArg.Value, out Int64 numericValue))
                {
                    // Text that is not numeric is logged and ignored like an unknown argument.
                    nvars[cmdArg.Key] = numericValue;
                }
                else
                {
                    this.Engine.Log(LogLevel.Verbose, NeverTranslateClass.NeverTranslate("#@# Ignoring unknown argument: " + cmdArg.Key + "=" + cmdArg.Value + " #@#"));
                }
            }

            // The key match is ordinal and case-sensitive. With no match, FirstOrDefault returns a
            // default pair whose Value is null.
            CommandLineLang = cmdArgs.FirstOrDefault(a => a.Key.Equals(Constants.TSC_LANG)).Value;
        }

        /// <summary>
        /// Turns the add-in switch into the feature flag: exactly "1" enables it, and any other
        /// value or none disables it.
        /// </summary>
        private void PropagateCommandLineFeatureSwitchesToFeatureProperties()
        {
            SetPowerPointFeatureEnabled(GetString(Constants.TSC_INST_PP_ADDIN) == NeverTranslateClass.NeverTranslate("1"));
        }

        /// <summary>
        /// Queues the view model setup on the UI thread without waiting for it. Same-priority work
        /// queued after it, such as the blocking check, runs after it.
        /// </summary>
        private void InitializeUIBasedOnProperties()
        {
            _window.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate ()
            {
                _window.ViewModel.Initialize();
            }));
        }
    }
}
