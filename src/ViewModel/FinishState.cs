/*
 * Final outcome kinds: install, modify, repair, uninstall or cancel.
 */
namespace CamtasiaBA.ViewModel
{
    public enum FinishState
    {
        Install,
        Modify,
        Repair,
        Uninstall,
        Cancel
    };
}
