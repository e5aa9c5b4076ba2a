/*
 * Provides in-memory fakes for the bootstrapper engine, the restart window, the process launcher
 * and the language prompt. Each fake keeps public fields that tests set to arrange answers and
 * read to see what was called. The bootstrapper fake stores string variables in a dictionary and
 * appends the name of each engine action to a list; the other fakes count or record their calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CamtasiaBA;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Windows;
using Xunit;

// Tests change process-wide state: the resource culture, named mutexes and files beside the assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CamtasiaBA.Tests
{
    /// <summary>
    /// Holds the engine variables and records the engine actions that the view models ask for.
    /// </summary>
    class FakeBootstrapper : ICamtasiaBootstrapperApplication
    {
        /// <summary>
        /// GetString returns null for a name that was never set, which is what the internal state
        /// reads before any navigation.
        /// </summary>
        public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
        public readonly List<string> Actions = new List<string>();
        /// <summary>
        /// In a declaration that lists several names, an initializer belongs only to its own name,
        /// so PowerPointFeatureEnabled starts true while Running, CancelAccepted and
        /// RestartRequired start false.
        /// </summary>
        public bool Running, CancelAccepted, RestartRequired, PowerPointFeatureEnabled = true;
        /// <summary>
        /// Likewise only KeepUserData starts true; StartCamtasia, CreateDesktopShortcut and
        /// InstallLibrary start false.
        /// </summary>
        public bool StartCamtasia, CreateDesktopShortcut, InstallLibrary, KeepUserData = true;
        /// <summary>
        /// Stays null until SetShouldRestartOnExit runs, so tests can tell a missing call from a
        /// call with false.
        /// </summary>
        public bool? ShouldRestartOnExit;
        /// <summary>
        /// Null means Exit was never called.
        /// </summary>
        public int? ExitCode;
        public string InstallDir = @"C:\Apps\Product";

        public string GetString(string name) { string value; return Strings.TryGetValue(name, out value) ? value : null; }
        public void SetString(string name, string value) { Strings[name] = value; }
        public void Repair() { Actions.Add("Repair"); }
        public void Uninstall() { Actions.Add("Uninstall"); }
        public void Modify() { Actions.Add("Modify"); }
        public void Install() { Actions.Add("Install"); }
        /// <summary>
        /// The attempt is recorded even when refused, and CancelAccepted is returned as the
        /// engine's answer.
        /// </summary>
        public bool Cancel() { Actions.Add("Cancel"); return CancelAccepted; }
        public bool CheckCamtasiaRunning() { return Running; }
        public void Exit(int exitCode) { ExitCode = exitCode; }
        public string DesiredProgramFilesPath() { return @"C:\Apps"; }
        /// <summary>
        /// Always reports a size of 1, whatever value is passed in.
        /// </summary>
        public void GetInstallationSize(ref long size) { size = 1; }
        public bool IsPowerPointFeatureEnabled() { return PowerPointFeatureEnabled; }
        public void SetPowerPointFeatureEnabled(bool enabled) { PowerPointFeatureEnabled = enabled; }
        public string GetInstallDir() { return InstallDir; }
        public void SetInstallDir(string installLocation) { InstallDir = installLocation; }
        public bool GetCreateDesktopShortcut() { return CreateDesktopShortcut; }
        public void SetCreateDesktopShortcut(bool value) { CreateDesktopShortcut = value; }
        public bool GetStartCamtasia() { return StartCamtasia; }
        public void SetStartCamtasia(bool value) { StartCamtasia = value; }
        public bool GetInstallLibrary() { return InstallLibrary; }
        public void SetInstallLibrary(bool value) { InstallLibrary = value; }
        public bool GetKeepUserData() { return KeepUserData; }
        public void SetKeepUserData(bool value) { KeepUserData = value; }
        /// <summary>
        /// The internal state is an ordinary entry in Strings under
        /// Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, so tests can set it either way.
        /// </summary>
        public string GetBootstrapperInternalState() { return GetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE); }
        public void SetBootstrapperInternalState(string state) { SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, state); }
        public bool RequiresRestart() { return RestartRequired; }
        public void SetShouldRestartOnExit(bool shouldRestart) { ShouldRestartOnExit = shouldRestart; }
        public string GetDotNetDisplayName() { return ".NET Framework 4.7.2"; }
    }

    class FakeWindowDisplayer : IWindowDisplayer
    {
        public bool RestartNow;
        public int Shown;
        /// <summary>
        /// Counts each call, so tests can assert how often the restart window appeared, and returns
        /// RestartNow as the user's answer.
        /// </summary>
        public bool ShowRestartWindow() { Shown++; return RestartNow; }
    }

    class FakeProcessLauncher : IProcessLauncher
    {
        public readonly List<string> Launched = new List<string>();
        public bool Fails;
        public void Launch(string processPath)
        {
            // The path is recorded before the optional throw, so a failed launch still shows up in
            // Launched.
            Launched.Add(processPath);
            if (Fails) throw new InvalidOperationException("cannot start");
        }
    }

    class FakeLanguageSelector : ILanguageSelector
    {
        public CultureInfo Answer;
        public CultureInfo OfferedDefault;
        public bool Asked;
        /// <summary>
        /// Records that a prompt happened and which default was offered, then returns Answer, which
        /// is null unless a test sets it.
        /// </summary>
        public CultureInfo PromptForLanguageSelection(CultureInfo defaultCulture)
        {
            Asked = true;
            OfferedDefault = defaultCulture;
            return Answer;
        }
    }
}
