/*
 * XmlSerializer model of the WiX bootstrapper application data: launch conditions, the
 * prerequisite package id and the bundle's packages, each read from attributes. The helper methods
 * query Packages, picking entries by the prerequisite id or by
 * Constants.CamtasiaInstaller64PackageId. They need both Packages and MBAPrereqPackage to be
 * loaded.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Linq;

namespace CamtasiaBA.DataTypes
{
    [XmlRoot( ElementName = "BootstrapperApplicationData",
        DataType = "string",
        IsNullable = true,
        Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData" )]
    public class BootstrapperApplicationData
    {
        [XmlElement( "WixBalCondition" )]
        public Collection<BalCondition> LaunchConditions { get; set; }

        [XmlElement( "WixMbaPrereqInformation" )]
        public MBAPrereqPackage MBAPrereqPackage { get; set; }

        [XmlElement( "WixPackageProperties" )]
        public Collection<BundlePackage> Packages { get; set; }

        public long GetInstallationSize()
        {
            // Sums the installed sizes of every package except the prerequisite: packages of 100
            // and 50, where the 50 is the prerequisite, give 100.
            return Packages.Where( pkg => pkg.Id != MBAPrereqPackage.PackageId )
                .Sum( b => b.InstalledSize );
        }

        public string GetDotNetPackageDisplayName()
        {
            // Null when no package matches; GetMSIProductCode behaves the same way.
            return Packages.FirstOrDefault( pkg => pkg.Id == MBAPrereqPackage.PackageId )?.DisplayName;
        }

        public string GetMSIProductCode()
        {
            return Packages.FirstOrDefault(
                pkg => pkg.Id == Constants.CamtasiaInstaller64PackageId )?.ProductCode;
        }
    }

    public class BundlePackage
    {
        [XmlAttribute( "Package" )]
        public string Id { get; set; }
        [XmlAttribute( "InstalledSize" )]
        public long InstalledSize { get; set; }
        [XmlAttribute( "DisplayName" )]
        public string DisplayName { get; set; }
        [XmlAttribute( "ProductCode" )]
        public string ProductCode { get; set; }
    }

    public class MBAPrereqPackage
    {
        [XmlAttribute( "PackageId" )]
        public string PackageId { get; set; }
    }
}
