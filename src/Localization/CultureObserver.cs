using System;

namespace CamtasiaBA.Localization
{
    /// <summary>
    /// Tells view models that the application culture changed, so that they raise their texts again.
    /// </summary>
    public static class CultureObserver
    {
        public static event EventHandler CultureChanged;

        public static void OnCultureChanged()
        {
            CultureChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
