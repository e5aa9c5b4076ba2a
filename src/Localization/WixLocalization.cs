/*
 * Gives XmlSerializer the shape of a WiX .wxl file: the root's Culture attribute and its String
 * elements, each with an Id attribute and the string as element text.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace CamtasiaBA.Localization
{
    /// <summary>
    /// The strings of one .wxl localization file of the bundle.
    /// </summary>
    [XmlRoot("WixLocalization", Namespace = "http://schemas.microsoft.com/wix/2006/localization")]
    public class WixLocalization
    {
        [XmlAttribute("Culture")]
        public string Culture { get; set; }

        /// <summary>
        /// String elements sit directly under the root, with no wrapping collection element.
        /// </summary>
        [XmlElement("String")]
        public Collection<WixLocalizationString> Strings { get; set; }
    }

    public class WixLocalizationString
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
