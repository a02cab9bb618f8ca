/*
 * Holds an embedded image's name, directory and raw bytes; every property is a plain stored value.
 */
namespace translator.graphics
{
    public class EmbeddedObject
    {
        private string myImageName;
        private string myImageDirectory;
        private byte[] myImageBytes;

        public EmbeddedObject()
        {
            
        }

        public string ImageName
        {
            get{ return myImageName; }

            set { myImageName = value; }
        }

        public string ImageDirectory
        {
            get { return myImageDirectory; }
            set { myImageDirectory = value; }
        }

        /// <summary>
        /// The array is stored and returned by reference, so changes to it show through every
        /// holder.
        /// </summary>
        public byte[] ImageBytes
        {
            get { return myImageBytes; }

            set { myImageBytes = value; }
        }
    }
}
