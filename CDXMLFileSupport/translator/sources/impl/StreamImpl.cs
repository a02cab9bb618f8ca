/*
 * Text reader over a given stream, decoded as UTF-8, that also exposes that stream.
 */
using System.IO;
using translator.sources;

namespace translator.sources.impl
{
    public class StreamImpl : System.IO.StreamReader, IStream
    {
        private System.IO.Stream myInputStream;

        public StreamImpl(Stream inputStream)
            : base(inputStream, System.Text.Encoding.UTF8)
        {
            myInputStream = inputStream;
        }

        #region IStream Members

        public System.IO.Stream InputStream
        {
            get
            {
                return myInputStream;
            }
            // Replaces only the stored reference; the reader keeps reading the stream passed to
            // the constructor.
            set
            {
                myInputStream = value;
            }
        }

        #endregion
    }
}
