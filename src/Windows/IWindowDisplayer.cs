/*
 * Shows a restart window; the returned bool carries its outcome.
 */
namespace CamtasiaBA.Windows
{
    public interface IWindowDisplayer
    {
        bool ShowRestartWindow();
    }
}
