/*
 * Describes a variable: its data type, read and write flags, task infos, and a name split into
 * structure segments, a path and a leaf name. The constructor does the split once. UniqueName
 * keeps the raw input, while Name, Path and Structure hold the parsed, escaped parts.
 * BaseTypeSizeInBytes gives the size of one element for each supported type.
 */
using torneTec.Common.XILAPIAccess.Helper;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using System.Collections.Generic;

namespace torneTec.Common.XILAPIAccess.Model
{
    public abstract class VariableInfo : IVariableInfo
    {
        #region Fields

        private readonly DataType dataType;

        private readonly bool isReadable;

        private readonly bool isWritable;

        private readonly string name;

        private readonly string path = string.Empty;

        private readonly List<string> structure = new List<string>();

        private readonly List<ITaskInfo> taskInfos;

        private readonly string uniqueName;

        #endregion Fields

        #region Constructors

        public VariableInfo(string name, DataType dataType, bool isReadable, bool isWritable, List<ITaskInfo> taskInfos, string variablePathSeperator)
        {
            this.taskInfos = taskInfos;
            this.isReadable = isReadable;
            this.isWritable = isWritable;
            this.dataType = dataType;

            // An empty separator skips parsing, so Name is the raw name and Path and Structure
            // stay empty.
            if (variablePathSeperator != string.Empty)
            {
                // A doubled separator is not a split point, and the loop re-joins it. For "a..b.c"
                // with ".", Split gives [a, "", b, c]. At i=0 the empty entry becomes "a..", at
                // i=1 "b" becomes "a..b" and is skipped, and at i=2 "a..b" enters Structure. Name
                // is "c".
                var structName = name.Split(new[] { variablePathSeperator }, System.StringSplitOptions.None);
                var emptyStruct = 0;
                for (int i = 0; i < structName.Length - 1; i++)
                {
                    if (string.IsNullOrEmpty(structName[i + 1]))
                    {
                        // The first empty entry appends the previous segment plus two separators,
                        // and each further empty entry adds one more, so "a...b" is rebuilt as
                        // "a...b".
                        structName[i + 1] += emptyStruct == 0 ? structName[i] + variablePathSeperator + variablePathSeperator : structName[i] + variablePathSeperator;
                        emptyStruct++;
                    }
                    else
                    {
                        if (emptyStruct > 0)
                        {
                            // When the merged segment is the last one the loop stops, so for
                            // "a..b" Structure stays empty and Name is "a..b".
                            structName[i + 1] = structName[i] + structName[i + 1];
                            if (i + 1 == structName.Length - 1)
                            {
                                break;
                            }
                            else if (i + 2 <= structName.Length - 1)
                            {
                                emptyStruct = 0;
                                continue;
                            }
                        }
                        // The last segment never reaches this point, because the loop stops one
                        // entry short of it.
                        structure.Add(CodeHelper.Escape(structName[i]));
                        emptyStruct = 0;
                    }
                }
                // The escaped segments are joined with a trailing separator, so "a.b.c" gives
                // "a.b.", and the result is escaped again as a whole.
                string sPath = string.Empty;
                foreach (var structure in structure)
                {
                    sPath += structure + variablePathSeperator;
                }
                path = CodeHelper.Escape(sPath);
                this.name = CodeHelper.Escape(structName[structName.Length - 1]);
            }
            else
            {
                this.name = name;
            }
            this.uniqueName = name;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Float64, Integer64 and UnsignedInteger64 give 8, String gives 255 * 2 = 510, Bool gives
        /// 1, and any other type throws ArgumentException.
        /// </summary>
        public ulong BaseTypeSizeInBytes
        {
            get
            {
                switch (DataType)
                {
                    case DataType.Float64:
                        return 8;

                    case DataType.Integer64:
                    case DataType.UnsignedInteger64:
                        return 8;

                    case DataType.String:
                        return 255 * 2;

                    case DataType.Bool:
                        return sizeof(byte);

                    default:
                        throw new System.ArgumentException();
                }
            }
        }

        public DataType DataType => dataType;

        public bool IsReadable => isReadable;

        public bool IsWritable => isWritable;

        public string Name => name;

        public string Path => path;

        public IEnumerable<string> Structure => structure;

        public IEnumerable<ITaskInfo> TaskInfos => taskInfos;

        public string UniqueName => uniqueName;
        #endregion Properties
    }
}
