namespace translator.cdxml
{
    /// <summary>
    /// Gives ids to the elements the parser makes up (they have none in the file); the prefix keeps
    /// them apart from the file's own numeric ids.
    /// </summary>
    public class GenericId
    {
        private static readonly GenericId myInstance = new GenericId();

        private int myLastId;

        public static GenericId Instance
        {
            get { return myInstance; }
        }

        public string GetId()
        {
            // Interlocked keeps ids unique across threads; the first call returns "generic1", and
            // the count never resets.
            return "generic" + System.Threading.Interlocked.Increment(ref myLastId);
        }
    }
}
