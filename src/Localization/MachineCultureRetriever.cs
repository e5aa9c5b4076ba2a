/*
 * Reports the operating system's installed UI culture, not the current thread's culture.
 */
using System.Globalization;

namespace CamtasiaBA.Localization
{
    public class MachineCultureRetriever : IMachineCultureRetriever
    {
        public CultureInfo GetLocalMachineCultureInfo()
        {
            return CultureInfo.InstalledUICulture;
        }
    }
}
