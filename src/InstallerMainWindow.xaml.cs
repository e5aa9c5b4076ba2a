/*
 * Runs the main window of a WPF installer front end for the bootstrapper engine. It builds the
 * view model and switches MainGrid's visual states whenever the view model's install state or
 * animation flag changes. A state string stored in the engine through SetString and GetString
 * chooses which progress, finished and retry branch runs. The close button and the progress panel
 * both open a modal cancel dialog. Confirming it sets IsCancelling, which makes
 * CheckForCancelMessage turn engine results into Cancel. Closing the window makes the engine exit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Microsoft.Win32;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using CamtasiaBA.ViewModel;
using CamtasiaBA.Windows;
using CamtasiaBA.Helpers;
using CamtasiaBA.DataTypes;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for InstallerMainWindow.xaml
    /// </summary>
    public partial class InstallerMainWindow : Window
    {
        /// <summary>
        /// Engine handle; also holds the shared TSC_BOOTSTRAPPER_INTERNAL_STATE string that decides
        /// which progress, finished and retry path is taken.
        /// </summary>
        private CamtasiaBootstrapperApplication Bootstrapper;

        //Hold a reference to the view model
        public MainWindowViewModel ViewModel
        {
            // DataContext is the only storage, so this returns null if DataContext holds anything
            // other than a MainWindowViewModel.
            get { return DataContext as MainWindowViewModel; }
            set { DataContext = value; }
        }

        //Status properties
        public bool IsWorking { get; set; }
        public bool IsCancelling { get; set; }
        public bool HasError { get; set; }

        //Initalizes a new instance of this class.
        public InstallerMainWindow(CamtasiaBootstrapperApplication application)
        {
            //Set the bootstrapper
            Bootstrapper = application;

            // DataContext is set before InitializeComponent, so XAML bindings resolve against this
            // view model when the elements are created.
            ViewModel = new MainWindowViewModel(Bootstrapper, new WindowDisplayer(), new ProcessLauncher());

            InitializeComponent();
            //Set the window states
            IsWorking = false;
            IsCancelling = false;
            HasError = false;

            //Detect Camtasia
            ViewModel.CSIsRunningVM.BlockingApplications = CamtasiaRunningHelper.DetectCamtasia();
            // Starts the shared state at Install; SetupProgressPanelState, SetupFinishedPanelState
            // and btnRetry_Click read this string later.
            Bootstrapper.SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Install);

            // The progress panel's cancel action uses the same confirmation dialog as the close
            // button.
            ProgressPanel.SetCancelSetupHandler((_sender, _e) => ShowCancelWindow());

            // Subscribed last, so view model changes raised earlier in the constructor do not
            // reach the handler.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        /// <summary>
        /// Names must match visual states defined on MainGrid in XAML; an install state missing
        /// from this map gets no panel change.
        /// </summary>
        private static readonly Dictionary<InstallState, string> _panelVisualStates = new Dictionary<InstallState, string>
        {
            { InstallState.Install, "MainPage_InstallVisible" },
            { InstallState.Options, "MainPage_OptionsVisible" },
            { InstallState.Uninstall, "MainPage_UninstallVisible" },
            { InstallState.Modify, "MainPage_ModifyVisible" },
            { InstallState.Change, "MainPage_ChangeVisible" },
            { InstallState.Progress, "MainPage_ProgressVisible" },
            { InstallState.CSIsRunning, "MainPage_CamtasiaIsRunningVisible" },
            { InstallState.ErrorMessage, "MainPage_ErrorVisible" },
            { InstallState.Finished, "MainPage_FinishedVisible" }
        };

        /// <summary>
        /// Shows the panel of the current install state, and the marketing animation, through the
        /// visual states of MainGrid.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string panelState;
            // TryGetValue leaves the current panel showing for an unmapped state instead of
            // throwing.
            if (e.PropertyName == "CurrentInstallState" && _panelVisualStates.TryGetValue(ViewModel.CurrentInstallState, out panelState))
            {
                VisualStateManager.GoToElementState(MainGrid, panelState, true);
            }
            else if (e.PropertyName == "ShowMarketingAnimation")
            {
                VisualStateManager.GoToElementState(MainGrid, ViewModel.ShowMarketingAnimation ? "MarketingAnimation_Visible" : "MarketingAnimation_NotVisible", true);
            }
        }

        public void SetupProgressPanelState()
        {
            // Any value outside the listed constants falls into the default branch and is treated
            // as Install.
            switch (Bootstrapper.GetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE))
            {
                case Constants.InternalState_Install:
                default:
                    ViewModel.ProgressVM.ProgressState = ProgressState.Prepare;
                    // Only the install branch starts the marketing animation.
                    ViewModel.MarketingAnimationVM.StartAnimation = true;
                    break;
                case Constants.InternalState_Modify:
                    ViewModel.ProgressVM.ProgressState = ProgressState.Modify;
                    break;
                case Constants.InternalState_Repair:
                    ViewModel.ProgressVM.ProgressState = ProgressState.Repair;
                    break;
                case Constants.InternalState_Uninstall:
                    ViewModel.ProgressVM.ProgressState = ProgressState.Uninstall;
                    break;
                case Constants.InternalState_Cancel:
                    ViewModel.ProgressVM.ProgressState = ProgressState.Cancel;
                    break;
            }
        }

        public void SetupFinishedPanelState()
        {
            switch (Bootstrapper.GetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE))
            {
                case Constants.InternalState_Install:
                default:
                    ViewModel.FinishedVM.FinishState = FinishState.Install;
                    ViewModel.MarketingAnimationVM.StartAnimation = true;
                    break;
                case Constants.InternalState_Modify:
                    ViewModel.FinishedVM.FinishState = FinishState.Modify;
                    break;
                case Constants.InternalState_Repair:
                    ViewModel.FinishedVM.FinishState = FinishState.Repair;
                    break;
                case Constants.InternalState_Uninstall:
                    ViewModel.FinishedVM.FinishState = FinishState.Uninstall;
                    break;
                case Constants.InternalState_Cancel:
                    ViewModel.FinishedVM.FinishState = FinishState.Cancel;
                    break;
            }

            // With IsWorking false, a later cancel confirmation jumps straight to the finished
            // panel.
            IsWorking = false;
        }

        private void Background_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Finished delegates to the finished view model; when an application is blocking or an
            // error is set, the window closes without asking; otherwise the user must confirm.
            if (ViewModel.CurrentInstallState == InstallState.Finished)
                ViewModel.FinishedVM.Finish();
            else if (ViewModel.CSIsRunningVM.BlockingApplications != RunningApplication.None || HasError)
                Close();
            else
                ShowCancelWindow();
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void btnRetry_Click(object sender, RoutedEventArgs e)
        {
            // Detection runs again; if an application is still reported, nothing changes and the
            // current panel stays.
            ViewModel.CSIsRunningVM.BlockingApplications = CamtasiaRunningHelper.DetectCamtasia();

            if (ViewModel.CSIsRunningVM.BlockingApplications == RunningApplication.None)
            {
                // Retry - Recheck things.
                var internalState = Bootstrapper.GetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE);
                // Only Install and Uninstall are handled; Modify, Repair and Cancel leave the
                // panel unchanged.
                switch (internalState)
                {
                    //If it's the first time around, back we go to the Install panel
                    case Constants.InternalState_Install:
                        ViewModel.CurrentInstallState = InstallState.Install;
                        break;
                    //When uninstalling, back to the change panel
                    case Constants.InternalState_Uninstall:
                        // The Change panel is the fallback; it is replaced by the Uninstall panel
                        // only when the engine was launched with the Uninstall action.
                        ViewModel.CurrentInstallState = InstallState.Change;
                        if (Bootstrapper.Command.Action == LaunchAction.Uninstall)
                        {
                            // Do uninstall.
                            Bootstrapper.SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Uninstall);
                            ViewModel.CurrentInstallState = InstallState.Uninstall;
                        }
                        break;
                }
            }
        }
        
        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Every way of closing the window ends here and exits the engine with code 0.
            Bootstrapper.Exit(0);
        }

        /// <summary>
        /// Non-null only while a cancel dialog is open and unconfirmed, so CloseCancelWindow can
        /// dismiss it from outside.
        /// </summary>
        SetupCancelWindow cancelWindow;

        public bool ShowCancelWindow()
        {
            // Once cancellation is confirmed, no second dialog opens and the call reports true, as
            // if it were confirmed again.
            if (!IsCancelling)
            {
                cancelWindow = new SetupCancelWindow();
                // Runs only for the dialog's exit button; its close and resume buttons set
                // DialogResult to false.
                cancelWindow.SetExitSetupHandler((_sender, _e) =>
                {
                    this.IsCancelling = true;
                    // Storing Cancel in both the progress view model and the shared state makes
                    // later progress and finished setup pick the Cancel branch.
                    this.ViewModel.ProgressVM.ProgressState = ProgressState.Cancel;
                    this.Bootstrapper.SetString(Constants.TSC_BOOTSTRAPPER_INTERNAL_STATE, Constants.InternalState_Cancel);
                    // A DialogResult of true is what makes ShowDialog below return true.
                    cancelWindow.DialogResult = true;
                    cancelWindow.Close();
                    cancelWindow = null;
                    this.ViewModel.ProgressVM.UseActualValue = true;

                    // When no engine work is in progress, the finished panel is shown now, using
                    // the Cancel state stored above.
                    if (!this.IsWorking)
                    {
                        this.ViewModel.CurrentInstallState = InstallState.Finished;
                        this.SetupFinishedPanelState();
                    }
                });

                // Blocks until the dialog closes; a null or false result counts as not cancelled.
                var dialogResult = cancelWindow.ShowDialog();
                if (dialogResult == true)
                    return true;
                return false;
            }
            return true;
        }

        public void CloseCancelWindow()
        {
            if (cancelWindow != null)
            {
                // A confirmed cancel has already nulled the field, so only an open, unconfirmed
                // dialog resets IsCancelling here.
                IsCancelling = false;
                cancelWindow.Close();
                cancelWindow = null;
            }
        }

        /// <summary>
        /// Filters engine callback results: while cancelling, any result becomes Cancel, for
        /// example Ok becomes Cancel; otherwise the result passes through unchanged.
        /// </summary>
        public Result CheckForCancelMessage(Result result)
        {
            if (IsCancelling)
            {
                return Result.Cancel;
            }
            else
            {
                return result;
            }
        }
    }
}
