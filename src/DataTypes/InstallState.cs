/*
 * Named UI states; InstallStateToTaskbarItemProgressStateConverter maps them to taskbar progress.
 */
namespace CamtasiaBA.DataTypes
{
    public enum InstallState
    {
        None,
        Install,
        Uninstall,
        Modify,
        Change,
        Progress,
        Finished,
        ErrorMessage,
        CSIsRunning,
        Options
    };
}
