/*
 * String constants naming a product and a .NET install-failure URL target.
 */
namespace CamtasiaRedirects
{
    public static class CamtasiaURLTargets
    {
        public const string TSC_URL_PRODUCT_CAMTASIA_STUDIO = "camtasiastudio";
        public const string TSC_URL_TARGET_CAMSTUDIO_NET_INSTALL_FAILURE = "netinstallfailure";
    }
}
