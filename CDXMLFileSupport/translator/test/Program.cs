using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;
using svgrenderer;

// This is the driving class for CDXML Translation.  This class contains all of the Main methods of the translation and the Domain that is attributed with it. The domain attribute and its values also included.
namespace translator.test
{        
    /// <summary>
    /// Main application class
    /// </summary>
    public class Program
    {

        private static string USER_HOME             = "USERPROFILE";
        private static string ARG_CONFIGURATION     = "-c";
        private static string ARG_DTD               = "-d";
        private static string ARG_SOURCE            = "-s";
        private static string FILE_CONFIGURATION    = "configuration.xml";
        private static string FILE_DTD              = "CDXML.dtd";
        private static string SOURCE                = "CDXML";

        /// <summary>
        /// This is the main method of the Translation, it iterates through the Args passed and used the converter to convert the objects.
        /// 
        /// NOTE: This method is redundant in both message and function.  The Translation is now handeled by the main SVG Renderer interface.  This method and test still continue to function.
        /// </summary>
        /// <param name="args">Sent from the command line and is iterated to parse through the options and values</param>
        private static void Main(string[] args)
        {
            string configurationFile = null;
            string dtdFile           = null;
            string sourceFile        = null;

            string userHome = System.Environment.GetEnvironmentVariable(Program.USER_HOME);
            
            configurationFile = "c:\\examples\\" + Program.FILE_CONFIGURATION;
            
            // The configuration class is passed by full type name, so renaming or moving
            // XMLDomainConfiguration changes this value.
            System.Environment.SetEnvironmentVariable("translator.domain.DomainConfiguration", 
                    typeof(translator.domains.XMLDomainConfiguration).FullName);

            // Set for this process only, so the value lasts until it exits.
            System.Environment.SetEnvironmentVariable("file.configuration.path", configurationFile);

            CDXMLConverter cs = new CDXMLConverter();

            sourceFile = "C:\\example\\examples\\text\\tnrgrek.cdxml";

            // The check is case-sensitive: only .cdxml or .CDXML count as a single file, and any
            // other path, including .Cdxml, is searched as a directory.
            if (sourceFile.EndsWith(".cdxml") || sourceFile.EndsWith(".CDXML"))
            {
                cs.Convert(sourceFile);
            }
            else
            {
                // Searches all subdirectories and throws if the path is not an existing directory.
                string[] files = System.IO.Directory.GetFiles(sourceFile, "*.cdxml", SearchOption.AllDirectories);

                for (int i = 0; i < files.Length; i++)
                {
                    cs.Convert(files[i]);    
                }
            }

            // Keeps the console open until a key is pressed, and throws if input is redirected.
            System.Console.ReadKey();
        }
    }
   
}
