namespace CamtasiaBA.Interfaces
{
    public interface ICamtasiaBootstrapperApplication
    {
        /// <summary>
        /// Reads a named installer string variable.
        /// </summary>
        string GetString( string tscFeaturePowerPointAddIn );

        /// <summary>
        /// Writes a named installer string variable.
        /// </summary>
        void SetString( string tscBootstrapperInternalState, string state );

        void Repair();

        void Uninstall();

        void Modify();

        void Install();

        bool Cancel();

        bool CheckCamtasiaRunning();

        void Exit( int i );

        string DesiredProgramFilesPath();

        /// <summary>
        /// The installation size is returned through the ref argument.
        /// </summary>
        void GetInstallationSize( ref long lRequiredFreeSpace );

        bool IsPowerPointFeatureEnabled();

        void SetPowerPointFeatureEnabled( bool enabled );

        string GetInstallDir();

        void SetInstallDir( string installLocation );

        bool GetCreateDesktopShortcut();

        void SetCreateDesktopShortcut( bool createDesktopShortcut );

        bool GetStartCamtasia();

        void SetStartCamtasia( bool startCamtasia );

        bool GetInstallLibrary();

        void SetInstallLibrary( bool installLibrary );

        bool GetKeepUserData();

        void SetKeepUserData( bool keepUserData );

        /// <summary>
        /// Values are among the InternalState constants.
        /// </summary>
        string GetBootstrapperInternalState();

        void SetBootstrapperInternalState( string state );

        bool RequiresRestart();

        void SetShouldRestartOnExit( bool shouldRestart );

        string GetDotNetDisplayName();
    }
}
