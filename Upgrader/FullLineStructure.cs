/*
 * Models one logical code line as a tree of alternating plain-text and method-call nodes, where
 * each call keeps its arguments as nested lines. Parse builds the tree, Translate walks it so
 * calls can be renamed, ToCodeString rebuilds the text, and Comments gathers notes added during
 * translation. Every node of one line shares the same quotes list, which is used to restore the
 * QUAT#NNN placeholders.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Upgrader
{
    enum FullLineStructureType
    {
        String = 0,
        Method = 1,
        Param = 2
    }

    class FullLineStructure
    {
        protected string str;                            // normal string or method name if the FullLineStructure is Method
        protected FullLineStructureType type;
        /// <summary>
        /// After Parse, text and call nodes alternate in source order, and the list always ends
        /// with a text node.
        /// </summary>
        protected List<FullLineStructure> objList = new List<FullLineStructure>();
        protected List<string> bracketsStringList = new List<string>();
        protected List<string> quotesStringList = new List<string>();
        protected string comments = "";

        public virtual string Comments
        {
            get 
            {
                StringBuilder strBuilder = new StringBuilder();
                foreach (FullLineStructure fls in objList)
                {
                    strBuilder.Append(fls.Comments);
                }
                return strBuilder.ToString(); 
            }
        }

        public string Str
        {
            get { return str; }
            set { str = value; }
        }

        public List<FullLineStructure> ObjList
        {
            get { return objList; }
            set { objList = value; }
        }

        public List<string> BracketsStringList
        {
            get { return bracketsStringList; }
            set { bracketsStringList = value; }
        }
        
        public List<string> QuotesStringList
        {
            get { return quotesStringList; }
            set { quotesStringList = value; }
        }

        public FullLineStructureType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Children are joined with nothing between them, so the line comes back exactly as it was
        /// split, apart from what Translate changed.
        /// </summary>
        public virtual string ToCodeString()
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (FullLineStructure fls in objList)
            {
                strBuilder.Append(fls.ToCodeString());
            }

            return strBuilder.ToString();
        }

        public virtual int Translate()
        {
            foreach (FullLineStructure fls in objList)
            {
                fls.Translate();
            }
            return 0;

        }

        /// <summary>
        /// Note: The line previously has QUATS beening replaced with QUAT#001, QUAT#002 and etc.
        ///       This Parse function parse them back to quotesStringList
        /// </summary>
        /// <param name="codeLine"></param>
        /// <returns></returns>
        public virtual int Parse(string codeLine)
        {
            string line = codeLine;
            int actual_end;
            // end is the position in the unchanged line just past the last call consumed, and each
            // pass searches from there.
            int end = 0;
            while (true)
            {
                ParsedMethodInfoMethod parsedMethodInfoMethod = new ParsedMethodInfoMethod();
                parsedMethodInfoMethod.QuotesStringList = quotesStringList;

                int length;
                // FindMethod returns the index just after the call's opening bracket, or 0 when no
                // call is left, and sets length to the distance from that bracket to its match.
                // For "x = Foo(a, b)" it returns 8, with length 5 and MethodName "Foo".
                actual_end = parsedMethodInfoMethod.FindMethod(line, end, out length);
                
                // if not found, add the left of the string and break;
                ParsedMethodInfoString stringPart = new ParsedMethodInfoString();
                stringPart.QuotesStringList = quotesStringList;
                if (actual_end == 0)
                {
                    stringPart.Str = line.Substring(end);
                    objList.Add(stringPart);
                    break;
                }

                // String part
                stringPart.Str = line.Substring(end, actual_end - parsedMethodInfoMethod.MethodName.Length - 1 - end);
                // The text node spans from end to the first letter of the method name: 8 - 3 - 1 -
                // 0 = 4 characters in the example, giving "x = ".
                objList.Add(stringPart);

                // method part
                objList.Add(parsedMethodInfoMethod);

                Console.WriteLine("Method Found: " + parsedMethodInfoMethod.ToCodeString());
                // Resumes just after the matching ')', at 8 + 5 = 13 in the example, which is the
                // line end. The next pass then finds no call and adds an empty text node.
                end = actual_end + length;
            }

            return 0;
        }

    }
}
