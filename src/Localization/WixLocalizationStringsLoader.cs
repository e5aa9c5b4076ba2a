using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace CamtasiaBA.Localization
{
    /// <summary>
    /// Reads the bundle's .wxl file for a culture from the folder of this assembly: Bundle.de-DE.wxl,
    /// else the parent culture's Bundle.de.wxl, else the neutral Bundle.wxl.
    /// </summary>
    public class WixLocalizationStringsLoader : IWixLocalizationStringsLoader
    {
        public WixLocalization Load(CultureInfo culture)
        {
            for (CultureInfo current = culture; ; current = current.Parent)
            {
                string fileName = string.IsNullOrEmpty(current.Name) ? "Bundle.wxl" : "Bundle." + current.Name + ".wxl";
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                if (File.Exists(path))
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        return (WixLocalization)new XmlSerializer(typeof(WixLocalization)).Deserialize(stream);
                    }
                }

                if (string.IsNullOrEmpty(current.Name))
                {
                    return null;
                }
            }
        }
    }
}
