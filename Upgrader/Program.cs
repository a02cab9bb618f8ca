using System;

namespace Upgrader
{
    class Program
    {
        /// <summary>
        /// The entrance of the Upgrader, usage:
        ///   Upgrader pyfile12|pyfile13|pyfile14|pyfile15 [pyfile16]
        /// where:
        /// pyfile12|pyfile13|pyfile14|pyfile15: input filename, which end with .py, .pyc or .pyo
        ///   or: input filename, which end with .cs (in the future version) (not implements yet)
        /// [pyfile16]: the output filename, if not set, the program will appending "_16" to the
        ///   input filename
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            string infilename = "";
            string outfilename = "";
            int argsLen = args.Length;
            // Accepts only one or two arguments: an input name and an optional output name.
            if ((argsLen == 0) || (argsLen > 2))
            {
                Console.WriteLine("invalid command.");
                Console.WriteLine("Usage: Upgrader pyfile12|pyfile13|pyfile14|pyfile15 [pyfile16]");
                return;
            }

            infilename = args[0];                           // get infilename
            if (argsLen == 1)
            {
                // Expects a dot in the input name. The suffix goes before the last dot, so
                // "a.b.py" becomes "a.b_16.py".
                int index = infilename.LastIndexOf(".");            // get the last '.'
                outfilename = infilename.Insert(index, "_16");
            }
            else
            {
                outfilename = args[1];
            }

            Upgrader upgrader = new Upgrader();

            // Any exception from the upgrade shows only its message, and the closing line still
            // prints.
            try
            {
                upgrader.Upgrade(infilename, outfilename);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
            System.Console.WriteLine("Upgrade finished.");
        }
    }
}
