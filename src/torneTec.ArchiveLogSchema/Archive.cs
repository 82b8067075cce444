using System.Collections.Generic;

namespace torneTec.ArchiveLogSchema
{
    /// <summary>
    /// The extraction log of one archive: where it came from, where it was extracted to, when and
    /// in which version, and the files that were extracted.
    /// </summary>
    public class Archive : EntityBase<Archive>
    {
        public string ProductName { get; set; }

        public string SourcePath { get; set; }

        public string DecryptRoot { get; set; }

        public Decryption Decryption { get; set; } = new Decryption();

        public List<File> FileList { get; set; } = new List<File>();
    }

    /// <summary>
    /// The extraction run that wrote the log.
    /// </summary>
    public class Decryption
    {
        public string Unpacker { get; set; }

        public System.DateTime DateTime { get; set; }

        public bool State { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// One extracted file, with its full path.
    /// </summary>
    public class File
    {
        public string Path { get; set; }
    }
}
