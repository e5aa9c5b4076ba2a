/*
 * Supplies the local machine's culture as a CultureInfo.
 */
using System.Globalization;

namespace CamtasiaBA.Localization
{
    public interface IMachineCultureRetriever
    {
        CultureInfo GetLocalMachineCultureInfo();
    }
}
