/*
 * Holds the error code, message and log file path that the error panel shows. It also exposes a
 * Has* flag for each of them, so the view can hide parts that are empty. A command opens the log
 * file.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using CamtasiaBA.Interfaces;
using CamtasiaBA.Localization;
using WPFCommonViewModel.Command;

namespace CamtasiaBA.ViewModel
{
    public class ErrorMessageViewModel : PanelViewModelBase
    {
        /// <summary>
        /// Code and message start as empty strings, but the log file starts as null; in every case
        /// the matching Has* flag is false until a non-empty value is set.
        /// </summary>
        string _errorCode = String.Empty;
        string _errorMessage = String.Empty;
        string _logFile;
        private ICommand _logFileLinkCommand;

        public ErrorMessageViewModel(ICamtasiaBootstrapperApplication bootstrapper, IInstallStateSwitcher installStateSwitcher)
            : base(bootstrapper, installStateSwitcher)
        {
        }

        public string ErrorCode
        {
            get { return _errorCode; }
            set
            {
                // The setter has no equality check, so every assignment raises both ErrorCode and
                // the derived HasErrorCode, even when the value is unchanged.
                _errorCode = value;
                OnPropertyChanged(() => ErrorCode);
                OnPropertyChanged(() => HasErrorCode);
            }
        }

        public bool HasErrorCode
        {
            // This is true for any non-null, non-empty string, including one made only of spaces.
            get { return !String.IsNullOrEmpty(this.ErrorCode); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                OnPropertyChanged(() => ErrorMessage);
                OnPropertyChanged(() => HasErrorMessage);
            }
        }

        public bool HasErrorMessage
        {
            get { return !String.IsNullOrEmpty(this.ErrorMessage); }
        }

        public string LogFile
        {
            get { return _logFile; }
            set
            {
                _logFile = value;
                OnPropertyChanged(() => LogFile);
                OnPropertyChanged(() => HasLogFile);
            }
        }

        public bool HasLogFile
        {
            get { return !String.IsNullOrEmpty(this.LogFile); }
        }
        /// <summary>
        /// Process.Start with a bare path lets the shell open the file with its associated program.
        /// A missing file or a failed launch is swallowed so the panel stays as it is. Any other
        /// exception type propagates to the caller.
        /// </summary>
        private void LaunchLogFile()
        {
            try
            {
                Process.Start(LogFile);
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }

        public ICommand LogFileLinkCommand
        {
            get { return this._logFileLinkCommand ?? (this._logFileLinkCommand = new RelayCommand(LaunchLogFile, () => true)); }
        }
    }
}
