/*
 * Sets the translator's configuration through environment variables, then reads data/ethenol.cdxml
 * with CDXMLReader directly, without going through the command line. The test checks that the
 * document has one page with one layer, holding four composite shapes and two composite texts.
 */
using System.IO;
using System.Linq;
using svgrenderer;
using translator.cddom;
using translator.graphics.shapes;
using Xunit;

namespace Translator.Tests
{
    public class CDXMLReaderTests
    {
        [Fact]
        public void ReadsAtomsBondsAndLabelsIntoShapes()
        {
            // The variables must be set before the reader is created, so that it finds the domain
            // configuration and the configuration file.
            System.Environment.SetEnvironmentVariable("translator.domain.DomainConfiguration", "translator.domains.XMLDomainConfiguration");
            System.Environment.SetEnvironmentVariable("file.configuration.path", Path.Combine(Drawing.Folder, "configuration.xml"));
            CDXMLReader reader = new CDXMLReader();
            reader.Read(Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"));

            Page page = Assert.Single(reader.Document.Pages);
            var contents = Assert.Single(page.Layers).Contents;
            // Atoms and bonds come out as CompositeShape, and the labels as CompositeText.
            Assert.Equal(4, contents.OfType<CompositeShape>().Count());
            Assert.Equal(2, contents.OfType<CompositeText>().Count());
        }
    }
}
