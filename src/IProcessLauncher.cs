/*
 * A single-method contract for launching a process from its path.
 */
namespace CamtasiaBA
{
    public interface IProcessLauncher
    {
        void Launch( string processPath );
    }
}
