/*
 * Two choices for user data: keep it or delete it.
 */
namespace CamtasiaBA.ViewModel
{
    public enum UserDataState
    {
        Keep,
        Delete
    };
}
