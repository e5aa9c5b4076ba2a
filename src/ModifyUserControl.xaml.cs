/*
 * Holds a user control made only of XAML, and a launcher that starts an executable by path without
 * waiting for it to finish.
 */
using System.Windows;
using System.Windows.Controls;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for ModifyUserControl.xaml
    /// </summary>
    public partial class ModifyUserControl : UserControl
    {
        #region CONSTRUCTOR
        public ModifyUserControl()
        {
            this.InitializeComponent();
        }

        #endregion
    }

    public class ProcessLauncher : IProcessLauncher
    {
        public void Launch(string processPath)
        {
            using (System.Diagnostics.Process process = new System.Diagnostics.Process())
            {
                process.StartInfo.FileName = processPath;
                // With shell execution off, the path is run directly as a program rather than
                // opened by file association.
                process.StartInfo.UseShellExecute = false;
                process.Start();
            }
        }
    }
}
