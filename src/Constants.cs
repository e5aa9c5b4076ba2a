/*
 * Shared string constants grouped by use: the executable name, upper-case variable names such as
 * INSTALLDIR and TSC_START_NOW, the five InternalState values, feature names, package ids, and the
 * WixBundleLog and WixBundleVersion names.
 */
namespace CamtasiaBA
{
    public static class Constants
    {
        public const string CamtasiaEXEName = "CamtasiaStudio.exe";

        public const string INSTALLDIR = "INSTALLDIR";
        public const string TSC_START_NOW = "TSC_START_NOW";
        public const string TSC_DESKTOP_LINK = "TSC_DESKTOP_LINK";
        public const string TSC_INST_PP_ADDIN = "TSC_INST_PP_ADDIN";
        public const string TSC_INST_MEDIA_LIBRARY = "TSC_INST_MEDIA_LIBRARY";
        public const string TSC_KEEP_USER_DATA = "TSC_KEEP_USER_DATA";

        public const string TSC_LANG = "TSC_LANG";

        public const string TSC_BOOTSTRAPPER_INTERNAL_STATE = "TSC_BOOTSTRAPPER_INTERNAL_STATE";
        public const string InternalState_Install = "Install";
        public const string InternalState_Uninstall = "Uninstall";
        public const string InternalState_Modify = "Modify";
        public const string InternalState_Repair = "Repair";
        public const string InternalState_Cancel = "Cancel";

        public const string TSC_FEATURE_POWER_POINT_ADD_IN = "TSC_FEATURE_POWER_POINT_ADD_IN";

        public const string CamtasiaAlwaysPresentFeature = "RegInfo.ini";
        public const string Camtasia_Power_Point_Add_In = "Options_PPAddin";

        /// <summary>
        /// BootstrapperApplicationData.GetMSIProductCode matches this id to find the installer
        /// package's product code.
        /// </summary>
        public const string CamtasiaInstaller64PackageId = "CamtasiaStudioInstallerx64";
        public const string DotNetPackageId = "NetFx472Redist";

        public const string FORCE_DOTNET_ALREADY_INSTALLED = "FORCE_DOTNET_ALREADY_INSTALLED";
        public const string ProgramFiles6432Folder = "ProgramFiles6432Folder";

        public const string WixBundleLog = "WixBundleLog";
        public const string WixBundleVersion = "WixBundleVersion";
    }
}
