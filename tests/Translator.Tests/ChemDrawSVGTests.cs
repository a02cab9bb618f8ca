using System;
using System.IO;
using System.Xml;
using Xunit;

namespace Translator.Tests
{
    public class ChemDrawSVGTests
    {
        [Fact]
        public void MainWritesTheDrawingAsSvg()
        {
            string output = Path.Combine(Path.GetTempPath(), "ethenol-main.svg");
            string log = Path.Combine(Path.GetTempPath(), "SVGConverter.log");
            File.Delete(log);
            File.Delete(output);
            int result = Drawing.Run("-i" + Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"),
                "-c" + Path.Combine(Drawing.Folder, "configuration.xml"), "-o" + output, "-l" + Path.GetTempPath());

            Assert.Equal(0, result);
            XmlDocument svg = new XmlDocument();
            svg.Load(output);
            XmlNamespaceManager ns = new XmlNamespaceManager(svg.NameTable);
            ns.AddNamespace("s", "http://www.w3.org/2000/svg");
            Assert.Equal("100 100 100 60", svg.DocumentElement.GetAttribute("viewBox"));
            Assert.Equal(2, svg.SelectNodes("//s:g[@id='Solid']", ns).Count);
            Assert.NotNull(svg.SelectSingleNode("//s:tspan[text()='OH']", ns));
            Assert.NotNull(svg.SelectSingleNode("//s:tspan[text()='Ethenol']", ns));
            Assert.Contains("Succeded", File.ReadAllText(log));
        }

        private static string Capture(params string[] args)
        {
            TextWriter output = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            try { Assert.Equal(0, Drawing.Run(args)); }
            finally { Console.SetOut(output); }
            return captured.ToString();
        }

        [Fact]
        public void WithoutOutputPathTheSvgGoesToStandardOutput()
        {
            string written = Capture("-i" + Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"),
                "-c" + Path.Combine(Drawing.Folder, "configuration.xml"));

            Assert.StartsWith("<?xml", written);
            Assert.EndsWith("</svg>", written);
        }

        [Fact]
        public void AFolderConvertsEachDrawingInItAndItsSubFolders()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.Copy(Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"), Path.Combine(folder, "a.cdxml"));
            File.Copy(Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"), Path.Combine(folder, "sub", "b.cdxml"));

            Capture("-i" + folder, "-c" + Path.Combine(Drawing.Folder, "configuration.xml"));

            Assert.True(File.Exists(Path.Combine(folder, "a.svg")));
            Assert.True(File.Exists(Path.Combine(folder, "sub", "b.svg")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AFileThatIsNotCdxmlEndsInTheTranslationFailure()
        {
            string input = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cdxml");
            string output = Path.ChangeExtension(input, ".svg");
            File.WriteAllText(input, "not a drawing");

            string written = Capture("-i" + input, "-c" + Path.Combine(Drawing.Folder, "configuration.xml"), "-o" + output);

            Assert.Contains("Translation fail", written);
            Assert.False(File.Exists(output));
            File.Delete(input);
        }
    }
}
