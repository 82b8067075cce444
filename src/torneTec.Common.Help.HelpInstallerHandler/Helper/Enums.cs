/*
 * Nested enums for a job's processing state and the help language that picks install folders.
 */
namespace torneTec.Common.Help.HelpInstallerHandler.Helper
{
    public class Enums
    {
        public enum JobState
        {
            Initial,
            Processed
        }

        public enum Language
        {
            English,
            Japanese
        }
    }
}
