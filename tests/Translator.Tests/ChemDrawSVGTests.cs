/*
 * Runs the ChemDrawSVG entry point through Drawing.Run with switches glued to their values: -i for
 * the input, -c for the configuration, -o for the output and -l for the log folder. The tests
 * cover: writing a file and a log; writing to standard output when there is no -o; converting a
 * folder and its subfolders; and printing a failure for input that is not CDXML. A theory feeds
 * single-object pages that must still come out drawn. Capture swaps Console.Out around one run and
 * restores it afterwards.
 */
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
            // Old copies are removed first, so a file left by an earlier run cannot pass the
            // checks. File.Delete does not throw when the file is missing.
            File.Delete(log);
            File.Delete(output);
            int result = Drawing.Run("-i" + Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"),
                "-c" + Path.Combine(Drawing.Folder, "configuration.xml"), "-o" + output, "-l" + Path.GetTempPath());

            // An exit code of 0 marks a finished conversion.
            Assert.Equal(0, result);
            XmlDocument svg = new XmlDocument();
            svg.Load(output);
            XmlNamespaceManager ns = new XmlNamespaceManager(svg.NameTable);
            ns.AddNamespace("s", "http://www.w3.org/2000/svg");
            // The viewBox must match the drawing's own bounds, not the page's.
            Assert.Equal("100 100 100 60", svg.DocumentElement.GetAttribute("viewBox"));
            Assert.Equal(2, svg.SelectNodes("//s:g[@id='Solid']", ns).Count);
            Assert.NotNull(svg.SelectSingleNode("//s:tspan[text()='OH']", ns));
            Assert.NotNull(svg.SelectSingleNode("//s:tspan[text()='Ethenol']", ns));
            // The log must contain the word the converter writes when a run has finished.
            Assert.Contains("Succeded", File.ReadAllText(log));
        }

        private static string Capture(params string[] args)
        {
            // Keeps the current writer so it can be put back after the run.
            TextWriter output = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            // Every captured run must return 0, so even input that is not CDXML shows its failure
            // only in the printed text. The finally block restores Console.Out even when this
            // assertion throws.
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
            // A fresh folder named by a new Guid keeps runs apart from each other and from old
            // files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.Copy(Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"), Path.Combine(folder, "a.cdxml"));
            File.Copy(Path.Combine(Drawing.Folder, "data", "ethenol.cdxml"), Path.Combine(folder, "sub", "b.cdxml"));

            // Giving a folder as -i, with no -o, converts each .cdxml found below it.
            Capture("-i" + folder, "-c" + Path.Combine(Drawing.Folder, "configuration.xml"));

            Assert.True(File.Exists(Path.Combine(folder, "a.svg")));
            // Each result is written beside its source with the same name and an .svg extension.
            Assert.True(File.Exists(Path.Combine(folder, "sub", "b.svg")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AFileThatIsNotCdxmlEndsInTheTranslationFailure()
        {
            string input = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cdxml");
            string output = Path.ChangeExtension(input, ".svg");
            // The file has the .cdxml extension but not its content.
            File.WriteAllText(input, "not a drawing");

            string written = Capture("-i" + input, "-c" + Path.Combine(Drawing.Folder, "configuration.xml"), "-o" + output);

            // The failure appears as printed text, while the exit code is still 0, as Capture
            // checks.
            Assert.Contains("Translation fail", written);
            // Nothing may be written for the failed drawing.
            Assert.False(File.Exists(output));
            File.Delete(input);
        }

        // each of these once cost the whole drawing: a bond of linear connectivity, a right-aligned label whose bracket
        // stays open, an attachment point in a drawing without label font, an oval of no size, DNA of one strand colour,
        // a grid of reactants only, an NMR spectrum in Hertz without axis label, an image in a drawing without name
        [Theory]
        [InlineData("<fragment id=\"10\"><n id=\"11\" p=\"100 100\"/><n id=\"12\" p=\"130 100\"/><b id=\"13\" B=\"11\" E=\"12\" Connectivity=\"Linear\"/></fragment>",
            "//s:g[@id='Solid']/s:path")]
        [InlineData("<fragment id=\"10\"><n id=\"11\" p=\"100 100\" Element=\"6\" NumHydrogens=\"3\"><t id=\"12\" p=\"90.2 103.6\" BoundingBox=\"90.2 96.3 104 105.8\" LabelJustification=\"Right\" LabelAlignment=\"Right\">"
            + "<s font=\"3\" size=\"10\" face=\"96\">(CH3</s></t></n><n id=\"13\" p=\"114.4 91.7\"/><b id=\"14\" B=\"11\" E=\"13\"/></fragment>", "//s:tspan[text()='C(']")]
        [InlineData("<fragment id=\"10\"><n id=\"11\" p=\"200 140\"/><n id=\"12\" p=\"215 155\" NodeType=\"ExternalConnectionPoint\"/><b id=\"13\" B=\"11\" E=\"12\"/></fragment>",
            "//s:tspan[@font-family='Arial' and text()='1']", "Name=\"page.cdxml\"")]
        [InlineData("<graphic id=\"10\" Z=\"1\" BoundingBox=\"300 60 300 60\" GraphicType=\"Oval\" OvalType=\"Plain\"/>", "//s:g[@id='Oval']/s:path")]
        [InlineData("<bioshape id=\"10\" BoundingBox=\"220 305 400 335\" FillType=\"Shaded\" xyz=\"310 320 0\" MajorAxisEnd3D=\"400 320 0\" MinorAxisEnd3D=\"310 335 0\" BioShapeType=\"DNA\""
            + " DNAWaveLength=\"20\" DNAWaveWidth=\"5\" DNAWaveHeight=\"12\" DNAWaveOffset=\"4\"><curve color=\"4\"/></bioshape>", "//s:g[@id='DNA']//s:path[@stroke='rgb(255, 0, 0)']")]
        [InlineData("<stoichiometrygrid id=\"10\" Z=\"1\" p=\"50 50\"><sgcomponent id=\"11\" Width=\"3932160\" ComponentIsReactant=\"yes\"><sgdatum><objecttag Name=\"MW\">"
            + "<t id=\"12\" p=\"55 60\" BoundingBox=\"55 52 95 62\"><s font=\"3\" size=\"10\" face=\"0\">46.07</s></t></objecttag></sgdatum></sgcomponent></stoichiometrygrid>", "//s:tspan[text()='46.07']")]
        [InlineData("<spectrum id=\"10\" BoundingBox=\"300 320 460 420\" XSpacing=\"1\" XLow=\"0\" XType=\"Hertz\" YType=\"Transmittance\" Class=\"NMR\">0 1 3 7 3 1 0</spectrum>",
            "//s:g[@id='Spectrum']")]
        [InlineData("<embeddedobject id=\"10\" BoundingBox=\"200 200 220 220\" PNG=\"89504E470D0A1A0A0000000D4948445200000001000000010802000000907753DE"
            + "0000000C49444154789C63F8CFC0000003010100C9FE92EF0000000049454E44AE426082\"/>", "//s:image", "LabelFont=\"3\"")]
        public void TheWholeDrawingIsWritten(string objects, string drawn, string root = "Name=\"page.cdxml\" LabelFont=\"3\"")
        {
            XmlNamespaceManager ns;
            // Wraps the objects in a one-page drawing. When root is given, it replaces the default
            // root attributes, so the third case drops LabelFont and the last drops Name.
            XmlDocument svg = Drawing.ConvertPage(objects, out ns, root);
            // It is enough that the expected element appears at all, which shows the rest of the
            // drawing was written.
            Assert.NotNull(svg.SelectSingleNode(drawn, ns));
        }
    }
}
