/*
 * Backs the last panel. It maps each FinishState to a localized header and message, and refreshes
 * them when the state or the culture changes. Finish handles a pending restart through a dialog,
 * optionally launches the installed program after a fresh install, and then exits the
 * bootstrapper. Process launching and window display come through injected interfaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using CamtasiaBA.Localization;
using WPFCommonViewModel.Command;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Windows;
using CamtasiaBA.Properties;

namespace CamtasiaBA.ViewModel
{
    public class FinishedViewModel : PanelViewModelBase
    {
        private readonly IWindowDisplayer _windowDisplayer;
        private readonly IProcessLauncher _processLauncher;

        Dictionary<FinishState, FinishStateText> _finishStateMessages;
        private FinishState _finishState;
        private ICommand _finishCommand;

        public FinishedViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher, IWindowDisplayer windowDisplayer, IProcessLauncher processLauncher)
            : base(bootstrapper, installStateSwitcher)
        {
            _windowDisplayer = windowDisplayer;
            _processLauncher = processLauncher;
            // One entry exists for each of five states. Any other FinishState makes
            // FinishStateHeader and FinishStateMessage throw KeyNotFoundException. The Cancel
            // entry passes an empty format argument.
            _finishStateMessages = new Dictionary<FinishState, FinishStateText>
            {
                { FinishState.Install, new FinishStateText("FinishedDialog_HeaderTextBlock_InstallSuccess", "FinishedDialog_MessageTextBlock_InstallSuccess", "ObsaDex Camtasia 2020")},
                { FinishState.Modify, new FinishStateText("FinishedDialog_HeaderTextBlock_ModifySuccess", "FinishedDialog_MessageTextBlock_ModifySuccess", "ObsaDex Camtasia 2020") },
                { FinishState.Repair, new FinishStateText("FinishedDialog_HeaderTextBlock_RepairSuccess", "FinishedDialog_MessageTextBlock_RepairSuccess", "ObsaDex Camtasia 2020") },
                { FinishState.Uninstall, new FinishStateText("FinishedDialog_HeaderTextBlock_UninstallSuccess", "FinishedDialog_MessageTextBlock_UninstallSuccess", "ObsaDex Camtasia 2020") },
                { FinishState.Cancel, new FinishStateText("FinishedDialog_HeaderTextBlock_SetupCanceled", "FinishedDialog_MessageTextBlock_SetupCancelled", String.Empty)}
            };

            CultureObserver.CultureChanged += CultureObserverOnCultureChanged;
        }

        void CultureObserverOnCultureChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(() => FinishStateHeader);
            OnPropertyChanged(() => FinishStateMessage);
        }

        public FinishState FinishState
        {
            get { return _finishState; }
            set
            {
                SetProperty(ref _finishState, value, () => FinishState);
                OnPropertyChanged(() => FinishStateMessage);
                OnPropertyChanged(() => FinishStateHeader);
            }
        }

        public string FinishStateHeader
        {
            // The header is resolved through FinishStateText at every read, so it always follows
            // the current culture.
            get { return _finishStateMessages[this.FinishState].Header; }
        }

        public string FinishStateMessage
        {
            get { return _finishStateMessages[this.FinishState].Message; }
        }

        public void Finish()
        {
            if (_bootstrapper.RequiresRestart())
            {
                // The user's answer from the restart window is stored on the bootstrapper as the
                // restart-on-exit choice.
                bool bRestartNow = _windowDisplayer.ShowRestartWindow();
                _bootstrapper.SetShouldRestartOnExit(bRestartNow);
            }

            // RequiresRestart is queried a second time here. The program is launched only when no
            // restart is required, the start option is set, and the internal state equals the
            // install constant, so modify, repair and uninstall runs never launch it.
            if (!_bootstrapper.RequiresRestart()
                && _bootstrapper.GetStartCamtasia()
                && string.Compare(_bootstrapper.GetBootstrapperInternalState(), Constants.InternalState_Install) == 0)
            {
                launchCamtasia();
            }

            // Exit(0) runs on every path, including after a failed launch.
            _bootstrapper.Exit(0);
        }

        public ICommand FinishCommand
        {
            get { return this._finishCommand ?? (this._finishCommand = new RelayCommand(Finish, () => true)); }
        }

        private void launchCamtasia()
        {
            try
            {
                // The executable path is the bootstrapper's install directory combined with the
                // executable name constant. Any exception from the launch is swallowed so that
                // Finish still reaches Exit.
                _processLauncher.Launch(Path.Combine(_bootstrapper.GetInstallDir(), Constants.CamtasiaEXEName));
            }
            catch
            { }
        }

        /// <summary>
        /// Stores resource names rather than strings and looks them up on each read, so a culture
        /// change takes effect without rebuilding the dictionary.
        /// </summary>
        private class FinishStateText
        {
            readonly string _headerResourceName;
            readonly string _messageResourceName;
            readonly string _messageFormatArg;

            public FinishStateText(string headerResourceName, string messageResourceName, string messageFormatArg = "")
            {
                _headerResourceName = headerResourceName;
                _messageResourceName = messageResourceName;
                _messageFormatArg = messageFormatArg;
            }

            public string Header
            {
                get { return Resources.ResourceManager.GetString(_headerResourceName); }
            }

            public string Message
            {
                // The message resource's {0} placeholder receives the format argument; with an
                // empty argument, the placeholder becomes empty text.
                get { return string.Format(Resources.ResourceManager.GetString(_messageResourceName), _messageFormatArg); }
            }
        }
    }
}
