using System;
using System.IO;
using System.Reflection;
using System.Xml;

// the translator keeps its environment in singletons, as the one-file-at-a-time program does
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Translator.Tests
{
    /// <summary>Runs ChemDrawSVG as the command line does, on a drawing of data/.</summary>
    static class Drawing
    {
        /// <summary>
        /// This is the test assembly's folder, where configuration.xml and the data/ drawings are
        /// expected.
        /// </summary>
        public static readonly string Folder = Path.GetDirectoryName(typeof(Drawing).Assembly.Location);

        public static int Run(params string[] args)
        {
            // Main runs in this process, so its singletons and Console output are shared with the
            // test. The cast expects Main to return int.
            return (int)Assembly.Load("ChemDrawSVG").EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>Converts data/name and returns the SVG written, with "s" as the SVG namespace prefix.</summary>
        public static XmlDocument Convert(string name, out XmlNamespaceManager ns)
        {
            return ConvertFile(Path.Combine(Folder, "data", name), out ns);
        }

        /// <summary>Converts a one-page drawing holding the given objects, with the root attributes of data/ drawings.</summary>
        public static XmlDocument ConvertPage(string objects, out XmlNamespaceManager ns, string root = "Name=\"page.cdxml\" LabelFont=\"3\"")
        {
            // The finally deletes the generated input even when the conversion throws.
            string input = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cdxml");
            // Colour indices start at 2: color="4" is the third entry, red, and 5 the fourth,
            // blue, as GraphicsTests expects. Font 3 is Arial, the font that LabelFont and
            // font="3" refer to.
            File.WriteAllText(input, "<CDXML BoundingBox=\"0 0 540 720\" " + root + " LabelSize=\"10\" LabelFace=\"96\" CaptionFont=\"3\" CaptionSize=\"10\" LineWidth=\"1\""
                + " BoldWidth=\"4\" BondLength=\"14.4\" BondSpacing=\"18\" HashSpacing=\"2.7\" MarginWidth=\"2\"><colortable><color r=\"1\" g=\"1\" b=\"1\"/>"
                + "<color r=\"0\" g=\"0\" b=\"0\"/><color r=\"1\" g=\"0\" b=\"0\"/><color r=\"0\" g=\"0\" b=\"1\"/></colortable><fonttable>"
                + "<font id=\"3\" charset=\"iso-8859-1\" name=\"Arial\"/></fonttable><page id=\"1\" BoundingBox=\"0 0 540 720\" WidthPages=\"1\" HeightPages=\"1\">"
                + objects + "</page></CDXML>");
            try { return ConvertFile(input, out ns); }
            finally { File.Delete(input); }
        }

        static XmlDocument ConvertFile(string input, out XmlNamespaceManager ns)
        {
            string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".svg");
            // If no SVG is written, svg.Load throws, and that fails the calling test.
            Run("-i" + input, "-c" + Path.Combine(Folder, "configuration.xml"), "-o" + output);
            XmlDocument svg = new XmlDocument();
            svg.Load(output);
            File.Delete(output);
            ns = new XmlNamespaceManager(svg.NameTable);
            ns.AddNamespace("s", "http://www.w3.org/2000/svg");
            return svg;
        }
    }
}
