/*
 * Element subtype that adds no state or behavior of its own.
 */
namespace translator
{
    public class ParsedBoundObject : ParsedElement
    {
        public ParsedBoundObject()
        {
        }

    }
}
