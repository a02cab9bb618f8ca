/*
 * Converts a script carrying a version tag from 12 to 15 so that it targets version 16. Upgrade
 * detects the tag, chooses the chain of conversion XML files and joins physical lines into logical
 * lines with CheckFullLine. It then hides quoted text behind placeholders with FindQuotes and
 * parses each logical line into a FullLineStructure tree. For each conversion file in version
 * order, Init reloads the static rule list and every tree is translated against it. Finally a
 * fixed Python preamble and each rebuilt line, with its notes, are written to the output file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Upgrader
{
    /// <summary>
    /// Exceptions thrown by Upgrade reuse the names FileNotFound and FileNotChemScript as plain
    /// message strings.
    /// </summary>
    enum UpgradeStat
    {

        OK = 0,
        FileNotFound,
        FileNotChemScript,
        SomeMethodNotSupported,                 // Some method not supported and not in convert 
        Other                                   // Other error
    };

    enum UpgradeFileType
    {
        Python = 1,
        Dotnet = 2
    };

    /// <summary>
    /// Scanner state in FindQuotes: outside any quote, or inside a quote opened by that character.
    /// </summary>
    enum QuotesType
    {
        NoneQuotes = 0,
        SingleQuotes = 1,
        DoubleQuotes = 2
    }


    class Upgrader
    {
        /// <summary>
        /// Set by Upgrade from the input extension; ParsedMethodInfoMethod.Translate reads it to
        /// choose which old argument list to count.
        /// </summary>
        public static UpgradeFileType upgradeFileType;

        /// <summary>
        /// Holds the rules of the conversion file being applied. Init replaces the list for each
        /// file, and Translate reads it statically.
        /// </summary>
        public static List<ClassInfo> classInfoList;
        /// <summary>
        /// FindQuotes creates a new list for each logical line, and that line's whole tree keeps
        /// the reference, so later lines do not disturb earlier ones.
        /// </summary>
        private List<String> quotesStringList;                     // quotstrings length have been replaced with QUAT#001, QUAT#002 and etc.

        /// <summary>
        /// CheckFullLine's buffer state: an indent threshold and the logical line not yet returned.
        /// Both are static, so they persist across Upgrader instances for the life of the process.
        /// </summary>
        private static int lastIndent = 0;
        private static string oldLine = "";

        public Upgrader()
        {
        }

        /// <summary>
        /// Upgrade a infile to ouput. It first check the file, and calls init()
        /// and then, parses each lien in infile, translate with the conv file.
        /// At last, a new file will be generated.
        /// </summary>
        /// <param name="infile"></param>
        /// <param name="outfile"></param>
        /// <returns></returns>
        public int Upgrade(string infile, string outfile)
        {
            // Only the .py and .cs extensions are accepted; anything else throws before the file
            // is opened.
            if (infile.EndsWith(".py"))
            {
                upgradeFileType = UpgradeFileType.Python;
            }
            else if (infile.EndsWith(".cs"))
            {
                upgradeFileType = UpgradeFileType.Dotnet;
            }
            else
            {
                throw new Exception("FileNotChemScript");
            }
            
            // check file is exist or not
            if (!File.Exists(infile))
            {
                throw new Exception("FileNotFound");
            }

            // Collects the conversion files in the order they are applied, one per version step
            // from the detected version up to 16.
            List<String> convFileList = new List<string>();   
            StreamReader sr = new StreamReader(infile);
            String pyLines = sr.ReadToEnd();
            sr.Close();

            // judge the file is PythonChemScript file or not
            // if it is, check the version, and modify it like ChemScript13
            if (pyLines.IndexOf("ChemScript12") == -1)
            {
                // Tags are tested from 12 upward and only the first one found is rewritten to 16,
                // so a text that mentions both 12 and 13 keeps its 13.
                if (pyLines.IndexOf("ChemScript13") == -1)
                {
                    if (pyLines.IndexOf("ChemScript14") == -1)
                    {
                        if (pyLines.IndexOf("ChemScript15") == -1)
                        {
                            throw new Exception("FileNotChemScript");
                        }
                        else
                        {
                            pyLines = pyLines.Replace("ChemScript15", "ChemScript16");
                        }
                    }
                    else
                    {
                        convFileList.Add("Upgrade14to15.xml");
                        pyLines = pyLines.Replace("ChemScript14", "ChemScript16");
                    }
                }
                else
                {
                    convFileList.Add("Upgrade13to14.xml");
                    convFileList.Add("Upgrade14to15.xml");
                    pyLines = pyLines.Replace("ChemScript13", "ChemScript16");
                }

            }
            else
            {
                // A version-12 script runs through all four files in order: 12to13, 13to14, 14to15
                // and 15to16.
                convFileList.Add("Upgrade12to13.xml");
                convFileList.Add("Upgrade13to14.xml");
                convFileList.Add("Upgrade14to15.xml");
                pyLines = pyLines.Replace("ChemScript12", "ChemScript16");
            }
            // Every accepted script gets this last step, and a version-15 script gets only this
            // one.
            convFileList.Add("Upgrade15to16.xml");

            // CRLF becomes LF before splitting, so no line keeps a trailing carriage return; a
            // lone carriage return is not treated as a break.
            pyLines = pyLines.Replace("\r\n", "\n");
            String[] spyLines = pyLines.Split('\n');
            List<String> spyLineList = new List<string>(spyLines);      // add the 'right' terminator to flush the last method
            // CheckFullLine returns the line buffered before the current one, so this extra empty
            // line is what releases the file's last logical line.
            spyLineList.Add("");

            List<FullLineStructure> flsList = new List<FullLineStructure>();
            int i = 0;

            String sPrevLine;
            FullLineStructure fls;
            String modifiedNewline;

            // using the Upgrade XML files, convert all method to be proceesed
            foreach (string str in spyLineList)
            {
                // get each full code line including ( )
                sPrevLine = CheckFullLine(str);
                // null means the physical line was appended to the buffered line as a
                // continuation, so there is nothing to parse yet.
                if (sPrevLine == null)
                {
                    i++;
                    continue;
                }

                Console.WriteLine("New Full line Found: " + i.ToString("0") + sPrevLine);

                fls = new FullLineStructure();
                // Quoted text is hidden first, so commas and brackets inside strings cannot split
                // arguments or close a call; ParsedMethodInfoString.ToCodeString restores them.
                modifiedNewline = FindQuotes(sPrevLine);

                // finally, Parse for the whole line
                fls.QuotesStringList = quotesStringList;
                fls.Parse(modifiedNewline);

                flsList.Add(fls);
                i++;
            }

            // translate method struct accoring to Map files
            foreach (string map in convFileList)
            {
                // init
                Init(map);

                // translate work...
                foreach (FullLineStructure fullLineStructure in flsList)
                {
                    // Init must run before each pass so that Translate sees that file's rules, and
                    // the files are applied in version order.
                    fullLineStructure.Translate();
                }
            }

            // Generate the Python code
            StreamWriter sw = new StreamWriter(outfile);

            string comments;

            // generate the informations about this program is upgraded.
            sw.WriteLine("print('The program has been upgraded using the \"upgrader\" and may require manual corrections.')");
            sw.WriteLine("");

            // The preamble defines newInput, which calls input on Python 3 and raw_input on Python
            // 2, and wait(), which is called once so the upgraded script waits for input before
            // its own lines run. It is written for either input type.
            sw.WriteLine("from sys import version_info");
            sw.WriteLine("def newInput(msg):");
            sw.WriteLine("\tif  version_info[0] >= 3 :");
            sw.WriteLine("\t\tinput(msg)");
            sw.WriteLine("\telse:");
            sw.WriteLine("\t\traw_input(msg)");

            sw.WriteLine("def wait():");
            sw.WriteLine("\tnewInput('''Press any key to continue ...''')");
            sw.WriteLine("wait()");

            // for each full code line
            foreach (FullLineStructure fullLine in flsList)
            {
                // write comments first
                string code = fullLine.ToCodeString();      // first: it may add comments
                // Read after ToCodeString, because undoing a property conversion there adds a
                // note.
                comments = fullLine.Comments;
                
                // if the fullcodeline's comment is not empty, write '#' and comments
                // in the end of the code line.
                if (comments.Length > 0)
                {
                    // Notes follow the code after one space; a note that begins with a newline
                    // lands on the next line.
                    sw.WriteLine(code + " " + comments);
                }
                else
                {
                    sw.WriteLine(code);
                }
            }
            sw.Close();
            return 0;
        }

        /// <summary>
        /// Joins physical lines into logical lines by indentation. It returns the previous logical
        /// line once the current line is known to start a new one, or null when the current line
        /// continues the buffered one. At the start of a run the buffer is empty, so a first line
        /// at column 0 returns an empty logical line.
        /// </summary>
        private string CheckFullLine(String newLine)
        {
            String oldPrevLine;  
            // it's not full line
            if (oldLine.Trim().EndsWith(":"))
            {
                // A buffered line ending in ':' is released at once. lastIndent 1000 makes the
                // line after the new one count as a new logical line at any indent; lastIndent
                // then takes that line's indent.
                oldPrevLine = oldLine;
                oldLine = newLine;
                lastIndent = 1000;              // start up with same line
                return oldPrevLine;
            }
            else if (newLine.Trim().EndsWith(":"))
            {
                // A new block header or a blank line always starts a new logical line, whatever
                // its indent.
                oldPrevLine = oldLine;
                oldLine = newLine;

                // don't change lastIndent
                return oldPrevLine;
            }
            else if (newLine.Trim().Length == 0)
            {
                oldPrevLine = oldLine;
                oldLine = newLine;

                // don't change lastIndent
                return oldPrevLine;
            }

            // not end with ':'
            int indent;
            // Leading spaces and tabs count alike, one per character.
            for (indent = 0; indent < newLine.Length; indent++)
            {
                if (newLine[indent] != ' ' && newLine[indent] != '\t')
                    break;
            }
            // A line indented no deeper than lastIndent starts a new logical line, and a deeper
            // one is a continuation. With lastIndent 0, "x = Foo(1," followed by "    2)" gives
            // the buffer "x = Foo(1, 2)".
            if (indent <= lastIndent)
            {
                lastIndent = indent;
                oldPrevLine = oldLine;
                oldLine = newLine;
                return oldPrevLine;
            }
            else
            {
                // The continuation is trimmed and joined with one space, while the buffered line
                // keeps its own leading indentation.
                oldLine = oldLine + " " +  newLine.Trim();
                return null;
            }
        }

        /// <summary>
        /// In Python, the parameter may be '' or ","? '\'' and '\"', so it is
        /// dangous to parse the parameters in method. We have to replace the quotes
        /// with '"quats"'.
        /// This code does it: find the '' or "" in the code line, and than put theirs
        /// contents into quotsString(N), and replace their contents with QUAT#XXX, which
        /// XXX is 1 to 999.
        /// Say, an expression 'SetAtomName(1, "N1, N2")' , the return expr in this function
        /// will be 'SetAtomName(1, "QUAT#001")' 
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        private string FindQuotes(string expr)
        {
            string str = expr;

            int start = 0;
            int end = 0;
            int count = 0;

            QuotesType qt = QuotesType.NoneQuotes;

            // A new list per logical line, so placeholder numbers restart at 001 on every line.
            quotesStringList = new List<string>();

            int index = 0;
            char saveChar = '\0';
            char c;
            // foreach enumerates the original string even though str is reassigned below. index
            // therefore tracks the position in the modified str and is adjusted after each
            // replacement.
            foreach (char cc in str)
            {
                c = cc;
                // A quote preceded by a backslash is not a delimiter. A quote of the other kind
                // inside an open string is ignored, so "it's" stays one string.
                if (c == '\'' && saveChar != '\\')
                {
                    // have begun a new SingleQuotes 
                    if (qt == QuotesType.NoneQuotes)
                    {
                        qt = QuotesType.SingleQuotes;
                        count++;
                        start = index;
                    }

                    // have endded
                    else if (qt == QuotesType.SingleQuotes)
                    {
                        count--;

                        if (count == 0)
                        {
                            end = index;

                            quotesStringList.Add(str.Substring(start + 1, end - start - 1));
                            str = str.Remove(start + 1, end - start - 1);

                            string quatStr = "QUAT#";
                            // The number is zero-padded to three digits, e.g. the 7th string gives
                            // "QUAT#007", which is the form ParsedMethodInfoString reads back.
                            if (quotesStringList.Count < 100) quatStr += "0";
                            if (quotesStringList.Count < 10) quatStr += "0";
                            quatStr += quotesStringList.Count;

                            // The placeholder goes between the kept quote characters. index is
                            // then set to the closing quote at start + 1 + 8 in the modified
                            // string, and the increment below steps past it.
                            str = str.Insert(start + 1, quatStr);

                            // for next loop
                            index = start + 1 + quatStr.Length ;
                            qt = QuotesType.NoneQuotes;
                        }
                    }
                    // here can ignore other error situations.

                }
                else  if (c == '\"'  && saveChar != '\\')
                {
                    // have begun a new DoubleQuotes
                    if (qt == QuotesType.NoneQuotes)
                    {
                        qt = QuotesType.DoubleQuotes;
                        count++;
                        start = index;
                    }
                    // have endded
                    else if (qt == QuotesType.DoubleQuotes)
                    {
                        count--;

                        if (count == 0)
                        {
                            end = index;

                            quotesStringList.Add(str.Substring(start + 1, end - start - 1));
                            str = str.Remove(start + 1, end - start - 1);

                            string quatStr = "QUAT#";
                            if (quotesStringList.Count < 100) quatStr += "0";
                            if (quotesStringList.Count < 10) quatStr += "0";
                            quatStr += quotesStringList.Count;
                            
                            // Reaches the same position as the single-quote case by subtracting
                            // the change in length: for "N1, N2" with start 7 and end 14, index
                            // becomes 14 - (6 - 8) = 16, the new closing quote.
                            str = str.Insert(start + 1, quatStr);

                            // reduce the len of quots length
                            index -= (end - start - 1 - quatStr.Length);
                            qt = QuotesType.NoneQuotes;
                        }
                    }
                    // here can ignore other error situations.
                }

                index++;
                saveChar = c;
            }

            // An unclosed quote is left in place, and its text is not moved to the list.
            return str;
        }

        /// <summary>
        /// Loads one conversion file into a fresh classInfoList. The root 'classes' element holds
        /// class elements, each holding method elements whose child elements set MethodInfo fields
        /// by element name; unknown names are skipped.
        /// </summary>
        private void Init(string convFile)
        {
            classInfoList = new List<ClassInfo>();

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources that the XML refers to, such as a DTD, are not
            // fetched.
            xmlDoc.XmlResolver = null;
            String appDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            // The file name is appended directly to the application base directory.
            xmlDoc.Load(appDir + convFile);

            // A missing 'classes' root makes this throw NullReferenceException.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("classes").ChildNodes;

            // for each class struct
            foreach (XmlNode node in nodeList)
            {
                // Class nodes, the children of method elements and argument nodes are cast to
                // XmlElement, so an XML comment in those places throws InvalidCastException.
                XmlElement elm = (XmlElement)node;
                
                ClassInfo classInfo = new ClassInfo();
                classInfo.Name = elm.GetAttribute("value");

                XmlNodeList methodNodeList = elm.ChildNodes;
                foreach (XmlNode methodNode in methodNodeList)
                {
                    // for each method struct
                    MethodInfo methodInfo = new MethodInfo();

                    XmlNodeList nodeList2 = methodNode.ChildNodes;
                    
                    foreach (XmlNode node2 in nodeList2)
                    {
                        // for methods struct
                        XmlElement elm2 = (XmlElement)node2;

                        switch (node2.Name)
                        {
                            case "OldMethodName":
                                {
                                    methodInfo.OldMethodName = elm2.GetAttribute("value");
                                    break;
                                }

                            case "NewMethodName":
                                {
                                    methodInfo.NewMethodName = elm2.GetAttribute("value");
                                    break;
                                }
                            case "OldMethodType":
                                {
                                    // Only "1" gives TYPE_METHOD; any other value, including a
                                    // missing attribute, gives TYPE_PROPERTY.
                                    methodInfo.OldMethodType = (elm2.GetAttribute("value") == "1") ?
                                       METHODTYPE.TYPE_METHOD : METHODTYPE.TYPE_PROPERTY;
                                    break;
                                }
                            case "NewMethodType":
                                {
                                    methodInfo.NewMethodType = (elm2.GetAttribute("value") == "1") ?
                                        METHODTYPE.TYPE_METHOD : METHODTYPE.TYPE_PROPERTY;
                                    break;
                                }
                            case "MethodMd5":
                                {
                                    methodInfo.MethodMd5 = elm2.GetAttribute("value");
                                    break;
                                }
                            case "BMethodTobeProcced":
                                {
                                    // Only "1" turns renaming on.
                                    methodInfo.BMethodTobeProcced = elm2.GetAttribute("value") == "1";
                                    break;
                                }
                            case "MethodNotProcessReason":
                                {
                                    methodInfo.MethodNotProcessReason = elm2.GetAttribute("value");
                                    break;
                                }
                            case "MethodNotProcessComment":
                                {
                                    methodInfo.MethodNotProcessComment = elm2.GetAttribute("value");
                                    break;
                                }
                            // cpp args list for old methods
                            case "OldMethodArgsForCpp":
                                {
                                    XmlNodeList argNodeList = node2.ChildNodes;
                                    foreach (XmlNode argNode in argNodeList)
                                    {
                                        XmlElement argElem = (XmlElement)argNode;
                                        string name = argElem.GetAttribute("name");
                                        string type = argElem.GetAttribute("type");
                                        // Each argument is stored as a name-to-type entry; a
                                        // repeated name throws ArgumentException from Add.
                                        methodInfo.OldMethodArgsForCpp.Add(name, type);
                                    }
                                    break;
                                }
                            // python args list for old methods
                            case "OldMethodArgsForPython":
                                {
                                    XmlNodeList argNodeList = node2.ChildNodes;
                                    foreach (XmlNode argNode in argNodeList)
                                    {
                                        XmlElement argElem = (XmlElement)argNode;
                                        string name = argElem.GetAttribute("name");
                                        string type = argElem.GetAttribute("type");
                                        methodInfo.OldMethodArgsForPython.Add(name, type);
                                    }
                                    break;
                                }
                            // CSharp args list for old methods
                            case "OldMethodArgsForDotnet":
                                {
                                    XmlNodeList argNodeList = node2.ChildNodes;
                                    foreach (XmlNode argNode in argNodeList)
                                    {
                                        XmlElement argElem = (XmlElement)argNode;
                                        string name = argElem.GetAttribute("name");
                                        string type = argElem.GetAttribute("type");
                                        methodInfo.OldMethodArgsForDotnet.Add(name, type);
                                    }
                                    break;
                                }
                            // cpp args list for new methods
                            case "NewMethodArgsForCpp":
                                {
                                    XmlNodeList argNodeList = node2.ChildNodes;
                                    foreach (XmlNode argNode in argNodeList)
                                    {
                                        XmlElement argElem = (XmlElement)argNode;
                                        string name = argElem.GetAttribute("name");
                                        string type = argElem.GetAttribute("type");
                                        methodInfo.NewMethodArgsForCpp.Add(name, type);
                                    }
                                    break;
                                }
                            // python args list for new methods
                            case "NewMethodArgsForPython":
                                {
                                    XmlNodeList argNodeList = node2.ChildNodes;
                                    foreach (XmlNode argNode in argNodeList)
                                    {
                                        XmlElement argElem = (XmlElement)argNode;
                                        string name = argElem.GetAttribute("name");
                                        string type = argElem.GetAttribute("type");
                                        methodInfo.NewMethodArgsForPython.Add(name, type);
                                    }
                                    break;
                                }
                            // CSharp args list for new methods
                            case "NewMethodArgsForDotnet":
                                {
                                    XmlNodeList argNodeList = node2.ChildNodes;
                                    foreach (XmlNode argNode in argNodeList)
                                    {
                                        XmlElement argElem = (XmlElement)argNode;
                                        string name = argElem.GetAttribute("name");
                                        string type = argElem.GetAttribute("type");
                                        methodInfo.NewMethodArgsForDotnet.Add(name, type);
                                    }
                                    break;

                                }
                        }
                        // end of for each method struct
                    }
                    
                    // add to class struct
                    classInfo.MethodInfoList.Add(methodInfo);
                }

                // add to list
                classInfoList.Add(classInfo);
            }
        }
    }
}
