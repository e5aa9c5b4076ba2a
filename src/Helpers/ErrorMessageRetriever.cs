/*
 * Turns installer error codes and UI hints into localized message text, Windows Forms button sets
 * and WiX results. An error code is looked up in a static table that maps each known code to a
 * resource name, and that resource string is read for Resources.Culture. Placeholders are then
 * substituted in order: date, time, product name and numbered arguments. NeverTranslate returns
 * its argument unchanged, so the placeholder tokens are matched literally. The three public
 * methods share only the read-only table and can be called in any order.
 */
using NeverTranslateNS;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using CamtasiaBA.Properties;

namespace CamtasiaBA.Helpers
{
    public class ErrorMessageRetriever
    {
        /// <summary>
        /// Built once when the type is initialized and only read afterwards.
        /// </summary>
        private static readonly Dictionary<int, string> _mapErrorCodeToStringID =
            InitializeMapErrorCodeToStringId();

        public string GetErrorMessageForErrorCode( int errorCode, IList<string> args )
        {
            // Codes with no entry, such as 3 or 6, return the generic unknown-error string as it
            // is, with no placeholder substitution.
            if( !_mapErrorCodeToStringID.ContainsKey( errorCode ) )
            {
                return Resources.Unknown_Error;
            }

            string resourceId = _mapErrorCodeToStringID[ errorCode ];
            string message = Resources.ResourceManager.GetString(
                resourceId, Resources.Culture );

            // Date and time use the short formats of the thread's current culture at the moment of
            // the call.
            message = message.Replace( NeverTranslateClass.NeverTranslate( "[Date]" ),
                DateTime.Now.ToShortDateString() );

            message = message.Replace( NeverTranslateClass.NeverTranslate( "[Time]" ),
                DateTime.Now.ToShortTimeString() );

            message = message.Replace( NeverTranslateClass.NeverTranslate( "[ProductName]" ), "Camtasia" );

            // Arguments are numbered from 1: with args {"setup.log", "5"}, every "[1]" becomes
            // setup.log and every "[2]" becomes 5. Each pass runs over the text already
            // substituted, so an argument that itself contains "[2]" is replaced by the next pass.
            // args must not be null.
            int messageArgumentNumber = 1;
            foreach( string messageArgument in args )
            {
                message = message.Replace( NeverTranslateClass.NeverTranslate( string.Format( "[{0}]", messageArgumentNumber ) ), messageArgument );
                ++messageArgumentNumber;
            }

            return message;
        }

        public MessageBoxButtons GetMessageBoxButtonsForUIHint( int uiHint )
        {
	        // Only the low four bits select the buttons. A hint of 0x24 gives 4, which is YesNo,
	        // and values the enum does not define, such as 15, fall back to OK.
	        MessageBoxButtons retVal = (MessageBoxButtons)( uiHint & 0x0f );

	        if( !Enum.IsDefined( typeof( MessageBoxButtons ), retVal ) )
            {
                return MessageBoxButtons.OK;
            }

	        return retVal;
        }

        public Result GetWixResultForDialogResult( DialogResult result )
        {
	        // A plain numeric cast, so the result depends on both enums sharing values:
	        // DialogResult.OK, which is 1, becomes the Result whose value is 1.
	        return (Result) result;
        }


        private static Dictionary<int, string> InitializeMapErrorCodeToStringId()
        {
            // Each known code N maps to the resource name Error_N. The keys are sparse: 0 to 21
            // without 3 and 6, then 32, 33 and 1101, then the blocks 1301–1327, 1401–1410,
            // 1500–1503, 1601–1608, 1701–1712, 1801–1807 and 1901–1926, and finally 25000.
            var map = new Dictionary<int, string>();

            map[ 0 ] = "Error_0";
            map[ 1 ] = "Error_1";
            map[ 2 ] = "Error_2";
            map[ 4 ] = "Error_4";
            map[ 5 ] = "Error_5";
            map[ 7 ] = "Error_7";
            map[ 8 ] = "Error_8";
            map[ 9 ] = "Error_9";
            map[ 10 ] = "Error_10";
            map[ 11 ] = "Error_11";
            map[ 12 ] = "Error_12";
            map[ 13 ] = "Error_13";
            map[ 14 ] = "Error_14";
            map[ 15 ] = "Error_15";
            map[ 16 ] = "Error_16";
            map[ 17 ] = "Error_17";
            map[ 18 ] = "Error_18";
            map[ 19 ] = "Error_19";
            map[ 20 ] = "Error_20";
            map[ 21 ] = "Error_21";
            map[ 32 ] = "Error_32";
            map[ 33 ] = "Error_33";
            map[ 1101 ] = "Error_1101";
            map[ 1301 ] = "Error_1301";
            map[ 1302 ] = "Error_1302";
            map[ 1303 ] = "Error_1303";
            map[ 1304 ] = "Error_1304";
            map[ 1305 ] = "Error_1305";
            map[ 1306 ] = "Error_1306";
            map[ 1307 ] = "Error_1307";
            map[ 1308 ] = "Error_1308";
            map[ 1309 ] = "Error_1309";
            map[ 1310 ] = "Error_1310";
            map[ 1311 ] = "Error_1311";
            map[ 1312 ] = "Error_1312";
            map[ 1313 ] = "Error_1313";
            map[ 1314 ] = "Error_1314";
            map[ 1315 ] = "Error_1315";
            map[ 1316 ] = "Error_1316";
            map[ 1317 ] = "Error_1317";
            map[ 1318 ] = "Error_1318";
            map[ 1319 ] = "Error_1319";
            map[ 1320 ] = "Error_1320";
            map[ 1321 ] = "Error_1321";
            map[ 1322 ] = "Error_1322";
            map[ 1323 ] = "Error_1323";
            map[ 1324 ] = "Error_1324";
            map[ 1325 ] = "Error_1325";
            map[ 1326 ] = "Error_1326";
            map[ 1327 ] = "Error_1327";
            map[ 1401 ] = "Error_1401";
            map[ 1402 ] = "Error_1402";
            map[ 1403 ] = "Error_1403";
            map[ 1404 ] = "Error_1404";
            map[ 1405 ] = "Error_1405";
            map[ 1406 ] = "Error_1406";
            map[ 1407 ] = "Error_1407";
            map[ 1408 ] = "Error_1408";
            map[ 1409 ] = "Error_1409";
            map[ 1410 ] = "Error_1410";
            map[ 1500 ] = "Error_1500";
            map[ 1501 ] = "Error_1501";
            map[ 1502 ] = "Error_1502";
            map[ 1503 ] = "Error_1503";
            map[ 1601 ] = "Error_1601";
            map[ 1602 ] = "Error_1602";
            map[ 1603 ] = "Error_1603";
            map[ 1604 ] = "Error_1604";
            map[ 1605 ] = "Error_1605";
            map[ 1606 ] = "Error_1606";
            map[ 1607 ] = "Error_1607";
            map[ 1608 ] = "Error_1608";
            map[ 1701 ] = "Error_1701";
            map[ 1702 ] = "Error_1702";
            map[ 1703 ] = "Error_1703";
            map[ 1704 ] = "Error_1704";
            map[ 1705 ] = "Error_1705";
            map[ 1706 ] = "Error_1706";
            map[ 1707 ] = "Error_1707";
            map[ 1708 ] = "Error_1708";
            map[ 1709 ] = "Error_1709";
            map[ 1710 ] = "Error_1710";
            map[ 1711 ] = "Error_1711";
            map[ 1712 ] = "Error_1712";
            map[ 1801 ] = "Error_1801";
            map[ 1802 ] = "Error_1802";
            map[ 1803 ] = "Error_1803";
            map[ 1804 ] = "Error_1804";
            map[ 1805 ] = "Error_1805";
            map[ 1806 ] = "Error_1806";
            map[ 1807 ] = "Error_1807";
            map[ 1901 ] = "Error_1901";
            map[ 1902 ] = "Error_1902";
            map[ 1903 ] = "Error_1903";
            map[ 1904 ] = "Error_1904";
            map[ 1905 ] = "Error_1905";
            map[ 1906 ] = "Error_1906";
            map[ 1907 ] = "Error_1907";
            map[ 1908 ] = "Error_1908";
            map[ 1909 ] = "Error_1909";
            map[ 1910 ] = "Error_1910";
            map[ 1911 ] = "Error_1911";
            map[ 1912 ] = "Error_1912";
            map[ 1913 ] = "Error_1913";
            map[ 1914 ] = "Error_1914";
            map[ 1915 ] = "Error_1915";
            map[ 1916 ] = "Error_1916";
            map[ 1917 ] = "Error_1917";
            map[ 1918 ] = "Error_1918";
            map[ 1919 ] = "Error_1919";
            map[ 1920 ] = "Error_1920";
            map[ 1921 ] = "Error_1921";
            map[ 1922 ] = "Error_1922";
            map[ 1923 ] = "Error_1923";
            map[ 1924 ] = "Error_1924";
            map[ 1925 ] = "Error_1925";
            map[ 1926 ] = "Error_1926";
            map[ 25000 ] = "Error_25000";

            return map;
        }
    }
}
