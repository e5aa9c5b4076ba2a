using System.Globalization;
using System.Threading;
using CamtasiaBA.Properties;

namespace CamtasiaBA.Localization
{
    public class ApplicationCultureModifier : IApplicationCultureModifier
    {
        /// <summary>
        /// Resources.Culture is set as well as the thread's UI culture, because engine callbacks on
        /// other threads read the resources too. A null culture changes nothing.
        /// </summary>
        public void SetApplicationCulture(CultureInfo culture)
        {
            if (culture == null)
            {
                return;
            }

            Thread.CurrentThread.CurrentUICulture = culture;
            Resources.Culture = culture;
            CultureObserver.OnCultureChanged();
        }
    }
}
