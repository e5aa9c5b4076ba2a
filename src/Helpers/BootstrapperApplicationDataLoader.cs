using System.IO;
using System.Xml.Serialization;
using CamtasiaBA.DataTypes;

namespace CamtasiaBA.Helpers
{
    /// <summary>
    /// Reads BootstrapperApplicationData.xml, which the Burn engine writes into the folder of this
    /// assembly. A missing or malformed file throws.
    /// </summary>
    public static class BootstrapperApplicationDataLoader
    {
        private const string FileName = "BootstrapperApplicationData.xml";

        public static BootstrapperApplicationData Load()
        {
            string folder = Path.GetDirectoryName(typeof(BootstrapperApplicationDataLoader).Assembly.Location);
            using (FileStream stream = File.OpenRead(Path.Combine(folder, FileName)))
            {
                return (BootstrapperApplicationData)new XmlSerializer(typeof(BootstrapperApplicationData)).Deserialize(stream);
            }
        }
    }
}
