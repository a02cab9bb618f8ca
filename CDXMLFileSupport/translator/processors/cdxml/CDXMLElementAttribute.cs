namespace translator.processors.cdxml
{
    /// <summary>
    /// Names of the attributes the processors read from a parsed element.
    /// </summary>
    public enum CDXMLElementAttribute
    {
        BoundingBox,
        BoundingBoxText,
        P,
        NeckWidth,
        RingRadius,
        RegionStart,
        RegionOffset
    }

    public static class CDXMLElementAttributeExtensions
    {
        /// <summary>
        /// The attribute's name as the parser stores it.
        /// </summary>
        public static string Label(this CDXMLElementAttribute attribute)
        {
            // The member name is used unchanged as the attribute name, so renaming a member
            // changes which attribute is looked up.
            return attribute.ToString();
        }
    }
}
