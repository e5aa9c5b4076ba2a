/*
 * A single-method contract for switching to another InstallState value.
 */
using CamtasiaBA.DataTypes;

namespace CamtasiaBA.Interfaces
{
    public interface IInstallStateSwitcher
    {
        void SetInstallState( InstallState state );
    }
}
