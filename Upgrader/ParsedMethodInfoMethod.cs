/*
 * A method-call node. FindMethod locates the first top-level bracket pair from a given position,
 * takes the identifier just before it as the name, splits the bracket contents at top-level commas
 * and parses each argument as a nested FullLineStructure. Translate looks the name up in the rules
 * held in Upgrader.classInfoList, may rename the call or turn it into a property access, and then
 * recurses into the arguments. ToCodeString writes the chosen form back, and Comments collects the
 * notes of the call and its arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Upgrader
{
    
    class ParsedMethodInfoMethod : FullLineStructure
    {
        protected string methodName;
        /// <summary>
        /// One parsed node per argument, in order; an empty bracket pair gives an empty list.
        /// </summary>
        protected List<FullLineStructure> paramsList = new List<FullLineStructure>();          // for realy struct
        private METHODTYPE methodType = METHODTYPE.TYPE_METHOD;

        /// <summary>
        /// Bracket contents without the brackets, set by FindBracket and consumed by SplitParams
        /// within the same FindMethod call.
        /// </summary>
        private string paramString = "";                            // for FindMethod only

        public ParsedMethodInfoMethod()
        {
            type = FullLineStructureType.Method;

        }
        
        public string MethodName
        {
            get { return methodName; }
            set { methodName = value; }
        }

        public List<FullLineStructure> ParamsList
        {
            get { return paramsList; }
            set { paramsList = value; }
        }

        /// <summary>
        /// The call's own notes come first, then each argument's notes in order, so notes of nested
        /// calls follow those of the outer call.
        /// </summary>
        public override string Comments
        {
            get
            {
                StringBuilder strBuilder = new StringBuilder();

                strBuilder.Append(comments);

                foreach (FullLineStructure fls in paramsList)
                {
                    if (fls.Type == FullLineStructureType.Method && fls.Comments.Length > 0)
                    {
                        strBuilder.Append(fls.Comments);
                    }
                    else if (fls.Comments.Length > 0)
                    {
                        strBuilder.Append(fls.Comments);
                    }
                }
                return strBuilder.ToString();
            }
        }

        /// <summary>
        /// Arguments are joined with bare commas. Spaces survive because SplitParams keeps them
        /// inside each argument, so "Foo(a, b)" comes back unchanged.
        /// </summary>
        public override string ToCodeString()
        {
            StringBuilder strBuilder = new StringBuilder();

            if (methodType == METHODTYPE.TYPE_METHOD)
            {
                strBuilder.Append(MethodName);
                strBuilder.Append("(");
                foreach (FullLineStructure fls in paramsList)
                {
                    strBuilder.Append(fls.ToCodeString()); strBuilder.Append(",");
                }
                if (paramsList.Count > 0) strBuilder.Remove(strBuilder.Length - 1, 1);
                strBuilder.Append(")");
            }
            else if (methodType == METHODTYPE.TYPE_PROPERTY)
            {
                // A property takes at most one value, so two or more arguments undo the
                // conversion: a note is added and the node reverts to a call. Reverting also keeps
                // a second ToCodeString call from adding the note again.
                if (paramsList.Count > 1 || paramsList.Count < 0)
                {
                    MakeComments("Method to property change FAILED.");
                    
                    methodType = METHODTYPE.TYPE_METHOD; return ToCodeString();     // keep the call
                }
                else if (paramsList.Count == 1)
                {
                    // A single argument becomes an assignment to the new name, e.g. a call with
                    // argument 5 mapped to property X is written "X = 5".
                    strBuilder.Append(methodName);
                    strBuilder.Append(" = ");
                    strBuilder.Append(paramsList[0].ToCodeString());
                }
                else if (paramsList.Count == 0)         // remain the same
                {
                    strBuilder.Append(methodName);
                }
            }
            return strBuilder.ToString();
        }

        public int FindMethod(string line, int startIndex, out int length)
        {
            length = 0;
            int start, end;
            
            // The line with the first top-level bracket's contents removed, so that call's '(' and
            // ')' become adjacent.
            string trimmedExpr = FindBracket(line, startIndex, out start, out end);
            Console.WriteLine("Trimmed Bracket: " + trimmedExpr);

            int startmethod_index = 0;
            int real_endmethod_index = 0;

            startmethod_index = trimmedExpr.IndexOf('(', startIndex);

            // Returning 0 tells Parse that no call remains, which includes a '(' without a
            // matching ')', where end stays below start.
            if (startmethod_index == -1 || end < start)
                return 0;

            // With the contents removed, the ')' sits right after '(', so a returned call always
            // yields start + 1 here.
            real_endmethod_index = trimmedExpr.IndexOf(')', startmethod_index);

            int saveIndex = startmethod_index;
            bool foundNotchar = false;
            char n;
            // Walks left over ASCII letters, digits and underscores. "obj.Foo(" stops at '.',
            // giving "Foo", while a space before '(' as in "print (x)" gives an empty name.
            while (saveIndex > 0)
            {
                saveIndex--;
                n = trimmedExpr[saveIndex];
                if (n >= 'A' && n <= 'Z') continue;
                else if (n >= 'a' && n <= 'z') continue;
                else if (n >= '0' && n <= '9') continue;
                else if (n == '_') continue;
                foundNotchar = true;
                break;
            }

            // saveIndex -1 lets the Substring below start at index 0.
            if (!foundNotchar && startmethod_index > 0) { saveIndex = -1; foundNotchar = true; }     // the call starts at column 0
            if (foundNotchar)
            {
                methodName = trimmedExpr.Substring(saveIndex + 1, startmethod_index - saveIndex - 1);
                // length is measured in the untrimmed line, from '(' to its match; Parse adds it
                // to the returned index to step past the call.
                length = end - start;
            }
            else
            {
                return 0;
            }

            // Each argument is parsed recursively with the same quotes list, so in Foo(Bar(1), 2)
            // the Bar call becomes a method node inside the first argument.
            List<String> strList = SplitParams();
            FullLineStructure fls;
            foreach (String str in strList)
            {
                fls = new FullLineStructure();
                fls.QuotesStringList = quotesStringList;
                fls.Parse(str);
                paramsList.Add(fls);
            }       

            return real_endmethod_index;
        }

        /// <summary>
        /// Splits at commas outside nested brackets and keeps surrounding spaces: "a, Bar(b, c)"
        /// gives "a" and " Bar(b, c)". Empty contents give an empty list.
        /// </summary>
        private List<String> SplitParams()                          // split parameters saparated with ','
        {
            List<String> mStrList = new List<string>();

            int count = 0;
            int i;
            int lastIndex = 0;
            // find split poins
            for (i = 0; i < paramString.Length; i++)
            {
                char c = paramString[i];
                if (c == '(')
                {
                    count++;
                }
                else if (c == ')')
                {
                    count--;
                }

                if (count == 0 && c == ',')
                {
                    string substr = paramString.Substring(lastIndex, i - lastIndex);
                    mStrList.Add(substr);

                    i++;            // skip ','
                    lastIndex = i;
                }
            }
            // The text after the last split comma becomes the final argument.
            if (i > lastIndex)
            {
                string substr = paramString.Substring(lastIndex, i - lastIndex);
                mStrList.Add(substr);
            }

            return mStrList ;
        }

        /// <summary>
        /// Assume the line is like 
        ///   "aaa (bbb (ccc (ddd) eee (fff) ...) ggg (hhh)" 
        ///         ^               ^           ^
        ///         1               2           3
        /// and startInex is the begin position of '(' 
        /// the return should be
        ///   "aaa ((((   )   ( )"
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="startIndex"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public string FindBracket(string expr, int startIndex, out int start, out int end)
        {
            start = 0;
            end = 0;
            
            int count = 0;
            int index = 0;
            char c;
            string line = expr;

            for (int i = 0; i < line.Length; i++)
            {
                c = line[i];
                // index always equals i. Characters before startIndex are skipped so that calls
                // already consumed are not matched again.
                if (index < startIndex) 
                {
                    index++;
                    continue;
                }

                if (c == '(')
                {
                    if (count == 0) 
                    {
                        start = index;
                    }
                    count++;
                }
                else if (c == ')')
                {
                    count--;
                    if (count == 0)
                    {
                        end = index;
                        break;
                    }
                    else if (count == -1)
                    {
                        // A ')' with no open bracket is ignored instead of letting count go
                        // negative.
                        count = 0;
                    }
                }
                index++;
            }

            // A '(' at index 0, or one without a match, leaves the line unchanged and paramString
            // unset. For "x = Foo(a, b)", start is 7 and end is 12, paramString becomes "a, b" and
            // the result is "x = Foo()".
            if (start != 0 && end > start)
            {
                paramString = expr.Substring(start + 1, end - start - 1);
                return line.Remove(start + 1, end - start - 1);
            }

            return expr;
        }

        /// <summary>
        /// Takes the first rule, across classes in list order, whose OldMethodName equals the call
        /// name and whose old argument list for the current file type has as many entries as the
        /// call has arguments. Upgrade runs this once per conversion file, so a name produced by
        /// one file can be matched again by the next.
        /// </summary>
        public override int Translate()
        {
            
            bool found = false;
            
            foreach (ClassInfo ci in Upgrader.classInfoList)
            {
                if (found) 
                    break;
                foreach (MethodInfo mi in ci.MethodInfoList)
                {
                    if (mi.OldMethodName == methodName) 
                    {
                        if (Upgrader.upgradeFileType == UpgradeFileType.Python)
                        {
                            if (mi.OldMethodArgsForPython.Count != paramsList.Count)
                                continue;
                        }
                        else if (Upgrader.upgradeFileType == UpgradeFileType.Dotnet)
                        {
                            if (mi.OldMethodArgsForDotnet.Count != paramsList.Count)
                                continue;
                        }

                        // When neither branch applies, the rule still counts as found and only its
                        // notes are added.
                        if (mi.BMethodTobeProcced && mi.NewMethodType == mi.OldMethodType)
                        {
                            methodName = mi.NewMethodName;
                        }
                        else if (mi.NewMethodType != mi.OldMethodType &&
                                mi.OldMethodType == METHODTYPE.TYPE_METHOD &&
                                mi.NewMethodType == METHODTYPE.TYPE_PROPERTY)
                        {
                            methodType = METHODTYPE.TYPE_PROPERTY;
                            methodName = mi.NewMethodName;
                        }
                        // comments is never cleared, so notes from successive conversion files
                        // accumulate.
                        MakeComments(mi);
                        found = true;
                        break;
                    }
                }
            }

            foreach (FullLineStructure fls in paramsList)
            {
                fls.Translate();
            }
            return 0;
        }

        /// <summary>
        /// The reason starts a '#' note. The comment follows it after a space, or starts its own
        /// '#' note when nothing came before.
        /// </summary>
        private void MakeComments(MethodInfo methodInfo)
        {
            if (!string.IsNullOrEmpty(methodInfo.MethodNotProcessReason))
            {
                comments = comments + "#" + methodInfo.MethodNotProcessReason;
            }
            if (!string.IsNullOrEmpty(methodInfo.MethodNotProcessComment))
            {
                comments = comments + (comments.Length > 0 ? " " : "#")+ methodInfo.MethodNotProcessComment;
            }
        }

        private void MakeComments(string comment)
        {
            // The leading newline puts this note on its own line below the code when Upgrade
            // writes code and notes together.
            comments = comments + "\n#" + comment;
        }

        private string ConvertMethodToPropertyUsage(string line)
        {
            string newLine = "";
            
            return newLine;
        }

    }

}
