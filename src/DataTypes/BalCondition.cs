/*
 * One launch condition read from XML: its condition expression and message.
 */
using System.Xml.Serialization;

namespace CamtasiaBA.DataTypes
{
    public class BalCondition
    {
        [XmlAttribute( "Condition" )]
        public string Condition { get; set; }
        [XmlAttribute( "Message" )]
        public string Message { get; set; }
    }
}
