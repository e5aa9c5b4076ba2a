/*
 * Progress phases: preparation, .NET download and install, then each operation.
 */
namespace CamtasiaBA.ViewModel
{
    public enum ProgressState
    {
        Prepare,
        DownloadDotNet,
        InstallDotNet,
        InstallCamtasia,
        Modify,
        Repair,
        Uninstall,
        Cancel
    };
}
