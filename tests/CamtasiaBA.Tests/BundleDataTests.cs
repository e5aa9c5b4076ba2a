/*
 * Tests reading the engine's data file, filling #(loc.Id) tokens from .wxl files, and the version
 * helpers of UpgradeUtil. The file tests write their input beside the test assembly, which is
 * where both loaders look. They delete it in finally, so later tests, such as the missing-file
 * one, find no leftover.
 */
using System;
using System.Globalization;
using System.IO;
using CamtasiaBA.DataTypes;
using CamtasiaBA.Helpers;
using CamtasiaBA.Localization;
using Xunit;

namespace CamtasiaBA.Tests
{
    public class BundleDataTests
    {
        static string BesideAssembly(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        [Fact]
        public void LoaderReadsTheDataFileTheEngineWritesBesideTheAssembly()
        {
            string path = BesideAssembly("BootstrapperApplicationData.xml");
            File.WriteAllText(path,
@"<BootstrapperApplicationData xmlns='http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData'>
  <WixBalCondition Condition='VersionNT64' Message='#(loc.Needs64Bit)' />
  <WixMbaPrereqInformation PackageId='NetFx472Redist' />
  <WixPackageProperties Package='NetFx472Redist' DisplayName='.NET Framework 4.7.2' InstalledSize='500' />
  <WixPackageProperties Package='CamtasiaStudioInstallerx64' InstalledSize='3000' ProductCode='{11111111-2222-3333-4444-555555555555}' />
  <WixPackageProperties Package='Extras' InstalledSize='200' />
</BootstrapperApplicationData>");
            try
            {
                BootstrapperApplicationData data = BootstrapperApplicationDataLoader.Load();

                Assert.Equal("{11111111-2222-3333-4444-555555555555}", data.GetMSIProductCode());
                // 3200 equals 3000 + 200, the sizes of the two packages other than the
                // prerequisite named in WixMbaPrereqInformation, whose 500 is left out.
                Assert.Equal(3200, data.GetInstallationSize());
                Assert.Equal(".NET Framework 4.7.2", data.GetDotNetPackageDisplayName());
                BalCondition condition = Assert.Single(data.LaunchConditions);
                Assert.Equal("VersionNT64", condition.Condition);
                Assert.Equal("#(loc.Needs64Bit)", condition.Message);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LoaderThrowsWhenTheDataFileIsMissing()
        {
            // Passes only when no BootstrapperApplicationData.xml is left beside the assembly,
            // which the finally block of the test above ensures.
            Assert.Throws<FileNotFoundException>(() => BootstrapperApplicationDataLoader.Load());
        }

        [Fact]
        public void LocalizerFillsKnownIdsFromTheParentCultureFileAndKeepsUnknownOnes()
        {
            string path = BesideAssembly("Bundle.de.wxl");
            File.WriteAllText(path,
@"<WixLocalization Culture='de' xmlns='http://schemas.microsoft.com/wix/2006/localization'>
  <String Id='Needs64Bit'>Braucht 64 Bit</String>
</WixLocalization>");
            try
            {
                var localizer = new WixStringLocalizer(new WixLocalizationStringsLoader());

                // de-DE has no Bundle.de-DE.wxl, so the loader falls back to the parent culture's
                // de file. Needs64Bit is found there and Other is not, so Other's token stays.
                Assert.Equal("Braucht 64 Bit: #(loc.Other)", localizer.Localize("#(loc.Needs64Bit): #(loc.Other)", new CultureInfo("de-DE")));
                Assert.Equal("plain text", localizer.Localize("plain text", new CultureInfo("de-DE")));
                // The de file does not serve fr-FR, whose lookup goes fr-FR, then fr, then
                // neutral, so the token stays as it is.
                Assert.Equal("#(loc.Needs64Bit)", localizer.Localize("#(loc.Needs64Bit)", new CultureInfo("fr-FR")));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SameVersionWithAnotherRevisionNeedsUninstall()
        {
            var installed = new Version("20.0.12.100");

            // Only the last part differs here, 100 against 101, which counts as a silent release
            // upgrade. An equal version or a changed third part does not.
            Assert.True(UpgradeUtil.IsSilentReleaseUpgrade(installed, new Version("20.0.12.101")));
            Assert.False(UpgradeUtil.IsSilentReleaseUpgrade(installed, new Version("20.0.12.100")));
            Assert.False(UpgradeUtil.IsSilentReleaseUpgrade(installed, new Version("20.0.13.101")));
        }

        [Fact]
        public void VersionsAreNormalizedToFourParts()
        {
            // Short versions are padded with zeros, parts beyond four are dropped, and an empty
            // string gives all zeros.
            Assert.Equal("20.0.0.0", UpgradeUtil.NormalizeVersion("20.0"));
            Assert.Equal("1.2.3.4", UpgradeUtil.NormalizeVersion("1.2.3.4.5"));
            Assert.Equal("0.0.0.0", UpgradeUtil.NormalizeVersion(""));
        }
    }
}
