/*
 * Command-line entry point that reads switch-style arguments, publishes the configuration and DTD
 * paths as process environment variables, and runs a CDXMLConverter on one input file. All
 * arguments are parsed first, and the environment variables are set before the converter is
 * created. When a log folder is given, a StreamWriter opened during parsing records the settings,
 * then either success or the exception, and is closed at the end. The exit code is 0, or -1 if
 * anything in the try block throws.
 */
using System;
using System.Text;
using svgrenderer;
using System.IO;

namespace ChemDrawSVG
{
    class ChemDrawSVG
    {
        private const string DOMAIN_KEY = "translator.domains.XMLDomainConfiguration";
        private const string LOG_FILE = "SVGConverter.log";

        static int Main(String[] args)
        {

            int result = 0;
            string configurationPath = "";
            string dtdPath = "";
            string inputFilePath = "";
            string outputFilePath = "";

            bool saveImages = true;
            bool saveToStdOut = true;
            bool debugging = false;
            string debugFileName = "";
            StreamWriter sw = null;


            // Each switch is matched by a "-" or "/" prefix plus one letter. Unmatched arguments
            // are ignored. A repeated switch overwrites the earlier value, so "-oa -ob" leaves
            // "b".
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-o") || (args[i].StartsWith("/o")))
                {
                    saveToStdOut = false;
                    // The value is the rest of the same token with no space, so "-oout.svg" gives
                    // "out.svg".
                    outputFilePath = args[i].Substring(2);
                }
                else if (args[i].StartsWith("-i") || (args[i].StartsWith("/i")))
                {
                    inputFilePath = args[i].Substring(2);
                }
                else if (args[i].StartsWith("-c") || (args[i].StartsWith("/c")))
                {
                    configurationPath = args[i].Substring(2);
                }
                else if (args[i].StartsWith("-d") || (args[i].StartsWith("/d")))
                {
                    dtdPath = args[i].Substring(2);
                }
                else if (args[i].StartsWith("-n") || (args[i].StartsWith("/n")))
                {
                    saveImages = false;
                }
                else if (args[i].StartsWith("-l") || (args[i].StartsWith("/l")))
                {
                    debugging = true;
                    // The -l value is a folder, and the log is SVGConverter.log inside it. For
                    // example, "-lC:\logs" writes C:\logs\SVGConverter.log.
                    debugFileName = Path.Combine(args[i].Substring(2), LOG_FILE);
                    sw = new StreamWriter(debugFileName);
                }
            }

            try
            {
                // Setting an empty value removes the variable, which is what happens to the paths
                // when -c or -d is absent.
                System.Environment.SetEnvironmentVariable("translator.domain.DomainConfiguration", DOMAIN_KEY);
                System.Environment.SetEnvironmentVariable("file.configuration.path", configurationPath);
                System.Environment.SetEnvironmentVariable("dtd.file.path", dtdPath);

                if (debugging)
                {
                    sw.WriteLine("Configuration file path: " + configurationPath);
                    sw.WriteLine("DTD file path: " + dtdPath);
                    sw.WriteLine("Output Path: " + outputFilePath);
                    sw.WriteLine("Input file: " + inputFilePath);
                    sw.WriteLine("Save to Std Out: " + saveToStdOut);
                    sw.WriteLine("Save images: " + saveImages);
                }

                // Without -i no conversion runs, and the exit code stays 0.
                if (inputFilePath.Length == 0)
                {
                    if (debugging)
                    {
                        sw.Write("The application is not prepared to take std-in as input.");
                    }
                }
                else 

                {
                    CDXMLConverter cdxml = new CDXMLConverter();
                    // An empty OutputPath is passed whenever -o was not given.
                    cdxml.OutputPath = saveToStdOut ? "" : outputFilePath;
                    
                    cdxml.Convert(inputFilePath);

                    if (debugging)
                    {
                        sw.WriteLine("Succeded");
                    }
                }


            }
            catch (Exception ex)
            {
                // The exception text is kept only in the log, so without -l the caller sees just
                // -1.
                result = -1;
                if (debugging)
                {
                    sw.WriteLine("********* Exception ***");
                    sw.Write(ex.ToString());
                }
            }

            if (debugging)
            {
                // Closing flushes the buffered log text to the file.
                sw.Close();
            }

            return result;

        }

    }
}
