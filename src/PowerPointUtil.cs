using Microsoft.Win32;
using NeverTranslateNS;

namespace CamtasiaBA
{
    public static class PowerPointUtil
    {
        /// <summary>
        /// This function will first check for "OfficeXXX\PowerPoint\InstallRoot" values in HKEY_LOCAL_MACHINE reg key.
        /// It will verify that any of them exists with either 32bit view or 64bit view of the reg value key. If not, then it
        /// will check HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\PowerPnt.exe
        /// </summary>
        public static bool IsPPTInstalled()
        {
            // Stays true once any version's InstallRoot key is found in either registry view.
            bool result = false;
            var versions = new string[]
            {
                NeverTranslateClass.NeverTranslate("11.0"), //2003
                NeverTranslateClass.NeverTranslate("12.0"), //2007
                NeverTranslateClass.NeverTranslate("14.0"), //2010
                NeverTranslateClass.NeverTranslate("15.0"), //2013
                NeverTranslateClass.NeverTranslate("16.0"), //2016/2019
            };
            foreach (var version in versions)
            {
                string key = string.Format(NeverTranslateClass.NeverTranslate("SOFTWARE\\Microsoft\\Office\\{0}\\PowerPoint\\InstallRoot"), version);
                // Both views are checked because 32-bit and 64-bit Office register under different
                // views on 64-bit Windows.
                var regViews = new RegistryView[]
                    {
                        RegistryView.Registry32,
                        RegistryView.Registry64,
                    };

                foreach (var regView in regViews)
                {
                    // OpenSubKey returns null when the key is absent; the using block disposes the
                    // opened key.
                    using (var registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView).OpenSubKey(key))
                    {
                        if (registryKey != null)
                        {
                            result = true;
                            // This break leaves only the view loop, so later versions are still
                            // probed even after a match.
                            break;
                        }
                    }
                }
            }

            // The App Paths entry is a fallback for installs that no InstallRoot key finds. The
            // non-short-circuit OR means it is always read, even when result is already true.
            return ((string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\PowerPnt.exe", NeverTranslateClass.NeverTranslate("Path"), null) != null) | result;
        }
    }
}
