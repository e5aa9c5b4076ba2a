// Stand-in for the EditionConstantsCS library, which holds the values of one product edition and
// which no package registry serves. Only the members that this project reads are here.
namespace EditionConstantsCS
{
    public static class EditionConstants
    {
        public const bool IsPPTAddinAvailable = true;

        /// <summary>
        /// Culture name of the language that the edition is set up in when nothing else decides.
        /// </summary>
        public const string DefaultLanguage = "en-US";
    }

    /// <summary>
    /// Gives instance access to the edition values.
    /// </summary>
    public class EditionConstantsWrapper
    {
        public string DefaultLanguage
        {
            get { return EditionConstants.DefaultLanguage; }
        }
    }
}
