using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace CamtasiaBA.Localization
{
    /// <summary>
    /// Replaces the #(loc.Id) tokens of a bundle message with the strings of a culture's .wxl file.
    /// </summary>
    public class WixStringLocalizer
    {
        private static readonly Regex LocalizationToken = new Regex(@"#\(loc\.([^)]+)\)");

        private readonly IWixLocalizationStringsLoader _stringsLoader;

        public WixStringLocalizer(IWixLocalizationStringsLoader stringsLoader)
        {
            _stringsLoader = stringsLoader;
        }

        /// <summary>
        /// A token whose Id the culture's file does not hold stays as it is, and so does the whole
        /// message when there is no file.
        /// </summary>
        public string Localize(string message, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(message) || !LocalizationToken.IsMatch(message))
            {
                return message;
            }

            WixLocalization localization = _stringsLoader.Load(culture);
            if (localization?.Strings == null)
            {
                return message;
            }

            return LocalizationToken.Replace(message, token =>
                localization.Strings.FirstOrDefault(s => s.Id == token.Groups[1].Value)?.Value ?? token.Value);
        }
    }
}
