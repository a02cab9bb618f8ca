/*
 * A leaf node that writes its text unchanged and does nothing when translated.
 */
namespace Upgrader
{
    class ParsedmethodInfoParam : FullLineStructure
    {
        public ParsedmethodInfoParam()
        {
            type = FullLineStructureType.Param;
        }

        public override string ToCodeString()
        {
            return str;
        }

        public override int Translate()
        {
            return 0;
        }
    }
}
