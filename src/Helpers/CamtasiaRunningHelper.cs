using System;
using System.Threading;

using CamtasiaBA.DataTypes;

namespace CamtasiaBA.Helpers
{
    /// <summary>
    /// Detects running product parts by probing named mutexes; no process list is read.
    /// </summary>
    public class CamtasiaRunningHelper
    {
        public static RunningApplication DetectCamtasia()
        {
            RunningApplication retval = RunningApplication.None;
            // detect if Camtasia Editor is running
            if( IsRunning( "EDITOR_MUTEX_53240D59-062B-4A6E-B2DE-4CD71187BB18" ) )
            {
                // Flags are OR-ed, so several running parts show up together, e.g. Editor and
                // Recorder give 6.
                retval |= RunningApplication.Editor;
            }

            // detect if Camtasia Recorder is running
            if( IsRunning( "RECORDER_MUTEX_53240D59-062B-4A6E-B2DE-4CD71187BB18" ) )
            {
                retval |= RunningApplication.Recorder;
            }

            // detect if Camtasia PowerPoint Add-In is running
            if( IsRunning( "PPTADDIN_MUTEX_53240D59-062B-4A6E-B2DE-4CD71187BB18" ) )
            {
                retval |= RunningApplication.PPTAddin;
            }

            return retval;
        }

        /// <summary>
        /// True only if a mutex with this exact name already exists; any failure to open it counts
        /// as not running.
        /// </summary>
        protected static bool IsRunning(string strGUID)
        {
            bool retval = false;
            try
            {
                Mutex mutex = Mutex.OpenExisting(strGUID);
                retval = true;
                // Only the existence check matters, so the handle is closed at once rather than
                // held.
                mutex.Close();
            }
            catch (Exception)
            {
                //we're not interested in exceptions because we ARE checking if the mutex exists.
            }

            return retval;
        }
    }
}
