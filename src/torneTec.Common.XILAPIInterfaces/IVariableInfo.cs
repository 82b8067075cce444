/*
 * Describes one variable by name, path, unique name, data type, the byte size of its base type,
 * read and write flags, and structure.
 */
using System.Collections.Generic;
using torneTec.Common.XILAPIInterfaces.Enums;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    public interface IVariableInfo
    {
        ulong BaseTypeSizeInBytes { get; }

        DataType DataType { get; }

        bool IsReadable { get; }

        bool IsWritable { get; }

        string Name { get; }

        /// <summary>
        /// Returns a variable path in XIL API format.
        /// </summary>
        string Path { get; }

        IEnumerable<string> Structure { get; }

        /// <summary>
        /// Uses the same ITaskInfo type that IVariableDescriptionInfos lists under Tasks.
        /// </summary>
        IEnumerable<ITaskInfo> TaskInfos { get; }

        string UniqueName { get; }
    }
