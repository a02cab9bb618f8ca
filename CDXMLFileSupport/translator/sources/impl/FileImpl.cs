/*
 * Text reader over a file path, decoded as UTF-8, that keeps the path as its name.
 */
using translator.sources;

namespace translator.sources.impl
{
    public class FileImpl : System.IO.StreamReader, IFile
    {
        private string myName;

        public FileImpl(string path)
            : base(path, System.Text.Encoding.UTF8)
        {
            myName = path;
        }

        #region IFile Members

        public string Name
        {
            get { return myName; }
        }

        #endregion
    }
}
