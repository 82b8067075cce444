// Stand-in for FlexLucene.Store: a file-system index directory, handing on to Lucene.Net.
namespace FlexLucene.Store
{
    public abstract class Directory
    {
        internal Lucene.Net.Store.Directory Inner;

        public void Close()
        {
            Inner.Dispose();
        }
    }

    public class FSDirectory : Directory
    {
        public static FSDirectory Open(java.nio.file.Path path)
        {
            FSDirectory dir = new FSDirectory();
            dir.Inner = Lucene.Net.Store.FSDirectory.Open(new System.IO.DirectoryInfo(path.FullName));
            return dir;
        }
    }
}
