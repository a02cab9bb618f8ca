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
        public static readonly string Folder = Path.GetDirectoryName(typeof(Drawing).Assembly.Location);

        public static int Run(params string[] args)
        {
            return (int)Assembly.Load("ChemDrawSVG").EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>Converts data/name and returns the SVG written, with "s" as the SVG namespace prefix.</summary>
        public static XmlDocument Convert(string name, out XmlNamespaceManager ns)
        {
            string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".svg");
            Run("-i" + Path.Combine(Folder, "data", name), "-c" + Path.Combine(Folder, "configuration.xml"), "-o" + output);
            XmlDocument svg = new XmlDocument();
            svg.Load(output);
            File.Delete(output);
            ns = new XmlNamespaceManager(svg.NameTable);
            ns.AddNamespace("s", "http://www.w3.org/2000/svg");
            return svg;
        }
    }
}
