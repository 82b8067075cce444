// Stand-in for the java.io and java.nio.file classes that the FlexLucene build exposes: only the
// members that the help search calls, over System.IO.
namespace java.io
{
    public abstract class Reader
    {
        internal abstract string ReadToEnd();
    }

    public class StringReader : Reader
    {
        private readonly string mstr_text;

        public StringReader(string str_text)
        {
            mstr_text = str_text ?? "";
        }

        internal override string ReadToEnd()
        {
            return mstr_text;
        }
    }
}

namespace java.nio.file
{
    public class Path
    {
        internal Path(string str_path)
        {
            FullName = str_path;
        }

        internal string FullName { get; private set; }

        public override string ToString()
        {
            return FullName;
        }
    }

    public static class Paths
    {
        public static Path get(string str_first, params string[] arr_more)
        {
            string str_path = str_first;
            foreach (string str_part in arr_more)
                str_path = System.IO.Path.Combine(str_path, str_part);
            return new Path(str_path);
        }
    }
}
