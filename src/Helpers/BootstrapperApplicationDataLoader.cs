using System;
using System.IO;
using System.Xml.Serialization;
using CamtasiaBA.DataTypes;

namespace CamtasiaBA.Helpers
{
    /// <summary>
    /// Reads BootstrapperApplicationData.xml, which the Burn engine writes into the folder of this
    /// assembly, the application base of the host's domain. A missing or malformed file throws.
    /// </summary>
    public static class BootstrapperApplicationDataLoader
    {
        private const string FileName = "BootstrapperApplicationData.xml";

        public static BootstrapperApplicationData Load()
        {
            using (FileStream stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName)))
            {
                return (BootstrapperApplicationData)new XmlSerializer(typeof(BootstrapperApplicationData)).Deserialize(stream);
            }
        }
    }
}
