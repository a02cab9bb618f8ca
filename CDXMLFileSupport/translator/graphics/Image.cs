namespace translator.graphics
{
    /// <summary>
    /// Represents a diagram element, that is an image.
    /// </summary>
    public class Image:EmbeddedObject
    {
        /// <summary>
        /// Builds a new instance.
        /// </summary>
        public Image()
        { 
        }
    } 

}
