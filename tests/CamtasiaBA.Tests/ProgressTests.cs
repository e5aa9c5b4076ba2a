using System;
using System.Windows.Threading;
using CamtasiaBA.Properties;
using CamtasiaBA.ViewModel;
using Xunit;

namespace CamtasiaBA.Tests
{
    public class ProgressTests
    {
        readonly MainWindowViewModel _main = new MainWindowViewModel(new FakeBootstrapper(), new FakeWindowDisplayer(), new FakeProcessLauncher());

        /// <summary>
        /// Pushes a nested dispatcher frame that a one-shot timer ends after the given time,
        /// letting other timers on this thread tick meanwhile.
        /// </summary>
        static void RunDispatcherFor(TimeSpan time)
        {
            var frame = new DispatcherFrame();
            var stop = new DispatcherTimer { Interval = time };
            stop.Tick += (s, e) => { stop.Stop(); frame.Continue = false; };
            stop.Start();
            Dispatcher.PushFrame(frame);
        }

        [Fact]
        public void EachPhaseShowsItsText()
        {
            ProgressViewModel progress = _main.ProgressVM;
            var expected = new[]
            {
                Tuple.Create(ProgressState.DownloadDotNet, Resources.ProgressDialog_TextBox_DownloadingDotNet),
                Tuple.Create(ProgressState.InstallDotNet, Resources.ProgressDialog_TextBox_InstallingDotNet),
                Tuple.Create(ProgressState.InstallCamtasia, Resources.ProgressDialog_TextBox_InstallingCamtasia),
                Tuple.Create(ProgressState.Modify, Resources.ProgressDialog_TextBox_Modifying),
                Tuple.Create(ProgressState.Repair, Resources.ProgressDialog_TextBox_Repairing),
                Tuple.Create(ProgressState.Uninstall, Resources.ProgressDialog_TextBox_Uninstalling),
                Tuple.Create(ProgressState.Cancel, Resources.ProgressDialog_TextBox_AttemptingToCancel),
                Tuple.Create(ProgressState.Prepare, Resources.ProgressDialog_TextBox_PreparingInstallation),
            };
            string raised = null;
            // Records a ProgressText notification and ignores the ProgressState one raised
            // alongside it.
            progress.PropertyChanged += (s, e) => raised = e.PropertyName == "ProgressText" ? e.PropertyName : raised;
            foreach (var phase in expected)
            {
                raised = null;
                progress.ProgressState = phase.Item1;

                Assert.Equal(phase.Item2, progress.ProgressText);
                Assert.Equal("ProgressText", raised);
            }
        }

        [Fact]
        public void EnginePercentageIsShown()
        {
            _main.ProgressVM.ExecuteProgressChanged(42);

            Assert.Equal(42, _main.ProgressVM.ProgressValue);
        }

        [Fact]
        public void StandInProgressMovesBelowHundredUntilTheEngineReports()
        {
            ProgressViewModel progress = _main.ProgressVM;
            progress.StartFakeProgressTimerIfNecessary();
            progress.StartFakeProgressTimerIfNecessary();
            // 1600 ms allows about three 500 ms ticks, each adding 1% of the distance left to 100:
            // 0 becomes 1, then 1.99, then 2.97, within 1 to 99. The second start call created no
            // second timer.
            RunDispatcherFor(TimeSpan.FromMilliseconds(1600));

            Assert.InRange(progress.ProgressValue, 1, 99);

            progress.ExecuteProgressChanged(30);
            // Once the real value arrives the timer is stopped, so a further tick cannot move the
            // value off 30.
            RunDispatcherFor(TimeSpan.FromMilliseconds(700));

            Assert.Equal(30, progress.ProgressValue);
        }

        [Fact]
        public void CancelShowsTheActualValueAndStopsTheStandIn()
        {
            ProgressViewModel progress = _main.ProgressVM;
            progress.StartFakeProgressTimerIfNecessary();
            RunDispatcherFor(TimeSpan.FromMilliseconds(600));

            progress.UseActualValue = true;
            progress.StartFakeProgressTimerIfNecessary();
            RunDispatcherFor(TimeSpan.FromMilliseconds(600));

            // Setting UseActualValue shows the last engine value, still 0 because none arrived.
            // The later start call is then ignored, so no tick raises the value again.
            Assert.Equal(0, progress.ProgressValue);
        }
    }
}
