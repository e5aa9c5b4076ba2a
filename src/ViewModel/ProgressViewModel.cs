using System;
using System.Collections.Generic;
using System.Windows.Threading;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Localization;
using CamtasiaBA.Properties;

namespace CamtasiaBA.ViewModel
{
    /// <summary>
    /// Progress panel: the text of the current phase and a value from 0 to 100. While .NET is
    /// downloaded or installed the engine reports no percentage, so a timer moves the value
    /// forward slowly until a real value arrives.
    /// </summary>
    public class ProgressViewModel : PanelViewModelBase
    {
        private static readonly TimeSpan FakeProgressInterval = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Each tick covers this share of the way left to 100, so the value never gets there.
        /// </summary>
        private const double FakeProgressShare = 0.01;

        private static readonly Dictionary<ProgressState, string> _progressTextResourceNames = new Dictionary<ProgressState, string>
        {
            { ProgressState.Prepare, "ProgressDialog_TextBox_PreparingInstallation" },
            { ProgressState.DownloadDotNet, "ProgressDialog_TextBox_DownloadingDotNet" },
            { ProgressState.InstallDotNet, "ProgressDialog_TextBox_InstallingDotNet" },
            { ProgressState.InstallCamtasia, "ProgressDialog_TextBox_InstallingCamtasia" },
            { ProgressState.Modify, "ProgressDialog_TextBox_Modifying" },
            { ProgressState.Repair, "ProgressDialog_TextBox_Repairing" },
            { ProgressState.Uninstall, "ProgressDialog_TextBox_Uninstalling" },
            { ProgressState.Cancel, "ProgressDialog_TextBox_AttemptingToCancel" }
        };

        private ProgressState _progressState;
        private double _progressValue;
        private int _actualValue;
        private bool _useActualValue;
        private DispatcherTimer _fakeProgressTimer;

        public ProgressViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
            CultureObserver.CultureChanged += (_, __) => OnPropertyChanged(() => ProgressText);
        }

        public ProgressState ProgressState
        {
            get { return _progressState; }
            set
            {
                SetProperty(ref _progressState, value, () => ProgressState);
                OnPropertyChanged(() => ProgressText);
            }
        }

        public string ProgressText
        {
            get { return Resources.ResourceManager.GetString(_progressTextResourceNames[ProgressState], Resources.Culture); }
        }

        public double ProgressValue
        {
            get { return _progressValue; }
            private set { SetProperty(ref _progressValue, value, () => ProgressValue); }
        }

        /// <summary>
        /// Once set, the stand-in movement stops and the engine's last percentage is shown.
        /// </summary>
        public bool UseActualValue
        {
            get { return _useActualValue; }
            set
            {
                SetProperty(ref _useActualValue, value, () => UseActualValue);
                if (value)
                {
                    _fakeProgressTimer?.Stop();
                    ProgressValue = _actualValue;
                }
            }
        }

        public void ExecuteProgressChanged(int overallPercentage)
        {
            _actualValue = overallPercentage;
            UseActualValue = true;
        }

        /// <summary>
        /// Starts the stand-in movement once; later calls, or calls after a real value, do nothing.
        /// </summary>
        public void StartFakeProgressTimerIfNecessary()
        {
            if (UseActualValue || _fakeProgressTimer != null)
            {
                return;
            }

            _fakeProgressTimer = new DispatcherTimer { Interval = FakeProgressInterval };
            _fakeProgressTimer.Tick += (_, __) => ProgressValue += (100 - ProgressValue) * FakeProgressShare;
            _fakeProgressTimer.Start();
        }
    }
}
