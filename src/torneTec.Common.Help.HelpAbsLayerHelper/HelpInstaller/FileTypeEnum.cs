namespace torneTec.Common.Help.HelpInstaller
{
    /// <summary>
    /// Class FileTypeEnum
    /// </summary>
    public class FileTypeEnum
    {
        /// <summary>
        /// Enum FileTypes
        /// </summary>
        public enum FileTypes
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// MasterHelpset
            /// </summary>
            MasterHelpset = 1,
            /// <summary>
            /// Helpset
            /// </summary>
            Helpset = 2,
            /// <summary>
            /// PDF
            /// </summary>
            Pdf = 3,
            /// <summary>
            /// CHM
            /// </summary>
            Chm = 4,
            PDF = Pdf,
            CHM = Chm,
            License = 5,
            Toolboxes = 6
        }
    }
}
