using System.Globalization;
using NeverTranslateNS;

namespace CamtasiaRedirects
{
    public static class RedirectHelper
    {
        /// <summary>
        /// The three-letter Windows language name comes from the current UI culture, so the
        /// redirect language follows the language setup displays.
        /// </summary>
        static string GetThreeLetterProductLanguage()
        {
            return CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName;
        }

        public static string FormRedirectUri(string target)
        {
            string lang = RedirectHelper.GetThreeLetterProductLanguage();

            // The target is inserted as given, without URL escaping, so callers must pass a
            // query-safe value.
            var url = NeverTranslateClass.NeverTranslate(
                $"https://www.redirects.example/redirect.asp?target={target}&product={CamtasiaURLTargets.TSC_URL_PRODUCT_CAMTASIA_STUDIO}&ver=20.0.12&lang={lang}&os=win"
            );
            return url;
        }
    }
}
