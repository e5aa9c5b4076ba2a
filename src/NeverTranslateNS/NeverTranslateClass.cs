/*
 * Returns its argument unchanged, so wrapped literals behave exactly like plain ones.
 */
namespace NeverTranslateNS
{
    public static class NeverTranslateClass
    {
        public static string/*NeverTranslate*/ NeverTranslate( string s )
        {
            return s;
        }
    }
}
