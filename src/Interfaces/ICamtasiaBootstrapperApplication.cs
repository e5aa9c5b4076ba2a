/*
 * Contract for the bootstrapper application's operations: named string variables, the install,
 * modify, repair, uninstall and cancel actions, option getters and setters, restart handling and
 * the .NET display name.
 */
namespace CamtasiaBA.Interfaces
{
    public interface ICamtasiaBootstrapperApplication
    {
        string GetString( string stringName );

        void SetString( string stringName, string value );

        void Repair();

        void Uninstall();

        void Modify();

        void Install();

        bool Cancel();

        bool CheckCamtasiaRunning();

        void Exit( int exitCode );

        string DesiredProgramFilesPath();

        /// <summary>
        /// The size comes back through the ref argument instead of a return value.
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

        string GetBootstrapperInternalState();

        void SetBootstrapperInternalState( string state );

        bool RequiresRestart();

        void SetShouldRestartOnExit( bool shouldRestart );

        string GetDotNetDisplayName();
    }
}
