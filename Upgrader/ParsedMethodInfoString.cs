/*
 * A plain-text node. Writing it back swaps each QUAT#NNN placeholder for entry NNN - 1 of the
 * shared quotes list, so "QUAT#002" becomes the second quoted text, and the result is stored back
 * into str.
 */
using System;

namespace Upgrader
{
    class ParsedMethodInfoString : FullLineStructure
    {
        public ParsedMethodInfoString()
        {
            type = FullLineStructureType.String;
        }

        public override string ToCodeString()
        {
            while (str.IndexOf("QUAT#") != -1)
            {
                string string_num = str.Substring(str.IndexOf("QUAT#") + 5, 3);
                string string_found = str.Substring(str.IndexOf("QUAT#"), 8);

                int num = Int32.Parse(string_num);
                string quats = quotesStringList[num - 1];

                str = str.Replace(string_found, quats);
            }
            return str;
        }

        public override int Translate()
        {
            return 0;
        }
    }
}
