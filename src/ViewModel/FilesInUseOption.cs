/*
 * Two choices for files in use: close them automatically or ignore them.
 */
namespace CamtasiaBA.ViewModel
{
    public enum FilesInUseOption
    {
        AutoClose,
        Ignore
    };
}
