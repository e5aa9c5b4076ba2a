using System.Windows;
using CamtasiaBA.Properties;

namespace CamtasiaBA.Windows
{
    public class WindowDisplayer : IWindowDisplayer
    {
        /// <summary>
        /// Yes restarts now; No leaves the restart for later.
        /// </summary>
        public bool ShowRestartWindow()
        {
            return MessageBox.Show(Resources.RestartDialog_InfoText, "ObsaDex Camtasia 2020",
                                   MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
