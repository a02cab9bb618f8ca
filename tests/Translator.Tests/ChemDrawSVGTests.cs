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
    }
}
