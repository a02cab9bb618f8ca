/*
 * Converts the bio-shape drawing once and checks each shape by its group id. The tests count the
 * paths and circles in each group, keep the shape's on-curve points inside its box and compare
 * fills, gradients and path data. The last test converts a single bioshape element on its own page
 * to check the solid fill.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Translator.Tests
{
    /// <summary>Bio shapes, membranes and plasmid maps of data/BioShapes.cdxml as ChemDrawSVG writes them.</summary>
    public class BioShapesTests
    {
        /// <summary>
        /// As in the arrow tests, ns is filled through out while svg is initialized.
        /// </summary>
        static XmlNamespaceManager ns;
        static readonly XmlDocument svg = Drawing.Convert("BioShapes.cdxml", out ns);

        static XmlNodeList Nodes(string xpath) { return svg.SelectNodes(xpath, ns); }

        /// <summary>
        /// Reads the attribute from the first match only, and throws when nothing matches.
        /// </summary>
        static string Attr(string xpath, string name) { return ((XmlElement)svg.SelectSingleNode(xpath, ns)).GetAttribute(name); }

        // the points a path passes through: the end of each M, L and C command
        static double[][] OnCurve(string d)
        {
            // Each match is a command letter followed by its numbers, up to the next command
            // letter. A and Z end a match, so arc segments contribute no points. For example,
            // "M220 335 C225 335 225 323 230 323" gives (220, 335) and (230, 323), and the C's
            // control points are skipped.
            return Regex.Matches(d, "[MLC]([^MLCZA]*)").Cast<Match>().Select(m =>
            {
                double[] v = m.Groups[1].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                // The last two numbers of a command are its end point. This needs at least two
                // numbers after each M, L or C.
                return new[] { v[v.Length - 2], v[v.Length - 1] };
            }).ToArray();
        }

        [Theory]
        [InlineData("1SubstrateEnzyme", 1, 50, 60, 30, 20)]
        [InlineData("2SubstrateEnzyme", 1, 130, 60, 30, 20)]
        [InlineData("Receptor", 1, 210, 60, 30, 30)]
        [InlineData("IonChannel", 2, 290, 60, 30, 30)]
        [InlineData("Immunoglobin", 4, 370, 60, 30, 30)]
        [InlineData("GProteinAlpha", 1, 50, 150, 15, 30)]
        [InlineData("GProteinBeta", 1, 130, 150, 15, 30)]
        [InlineData("GProteinGamma", 1, 210, 150, 30, 20)]
        [InlineData("Golgi", 6, 290, 150, 30, 30)]
        [InlineData("EndoplasmicReticulum", 4, 370, 150, 30, 25)]
        [InlineData("RibosomeA", 1, 50, 240, 30, 20)]
        [InlineData("RibosomeB", 1, 130, 240, 30, 20)]
        [InlineData("tRNA", 22, 210, 240, 30, 30)]
        [InlineData("Mitochondrion", 2, 290, 240, 30, 20)]
        [InlineData("Cloud", 1, 370, 240, 30, 20)]
        public void ScriptedShapeIsScaledIntoTheBoxOfItsAxes(string type, int paths, double x, double y, double a, double b)
        {
            // The double slash also counts paths in nested groups, so shapes made of several parts
            // report all their paths.
            XmlNodeList found = Nodes("//s:g[@id='" + type + "']//s:path");
            Assert.Equal(paths, found.Count);
            double[][] points = found.Cast<XmlElement>().SelectMany(p => OnCurve(p.GetAttribute("d"))).ToArray();
            // Every on-curve point must lie within the half axes a and b around the centre (x, y),
            // with 0.5 of slack.
            Assert.All(points, p => Assert.InRange(p[0], x - a - 0.5, x + a + 0.5));
            Assert.All(points, p => Assert.InRange(p[1], y - b - 0.5, y + b + 0.5));
            double width = points.Max(p => p[0]) - points.Min(p => p[0]);
            double height = points.Max(p => p[1]) - points.Min(p => p[1]);
            // 1.7 times a half axis is 85 % of the box, so, for example, Receptor with a = 30 must
            // span more than 51 across, or more than 51 down.
            Assert.True(width > 1.7 * a || height > 1.7 * b, type + " spans " + width + " x " + height);
        }

        [Fact]
        public void FillTypeGivesAGradientTheColourOrAFadedFill()
        {
            // The shaded fill refers to a gradient by id, and that gradient must be defined
            // exactly once.
            Assert.Equal("url(#defaultShaded10)", Attr("//s:g[@id='1SubstrateEnzyme']//s:path", "fill"));
            Assert.Single(Nodes("//s:radialGradient[@id='defaultShaded10']"));
            Assert.Equal("rgb(255, 0, 0)", Attr("//s:g[@id='2SubstrateEnzyme']//s:path", "fill"));
            // The 2SubstrateEnzyme shape uses its colour for both fill and stroke.
            Assert.Equal("rgb(255, 0, 0)", Attr("//s:g[@id='2SubstrateEnzyme']//s:path", "stroke"));
            // Golgi has no FillType: black faded to the default 30 %
            Assert.All(Nodes("//s:g[@id='Golgi']//s:path").Cast<XmlElement>(),
                p => Assert.Equal("rgb(179, 179, 179)", p.GetAttribute("fill")));
        }

        [Fact]
        public void TRNAIsAnOpenTubeWithAHighlightAndTwentyBasePairs()
        {
            XmlElement[] paths = Nodes("//s:g[@id='tRNA']//s:path").Cast<XmlElement>().ToArray();
            // The tRNA group holds 22 paths: the strand first, then 20 rungs, then the highlight
            // at index 21.
            XmlElement strand = paths[0], highlight = paths[21];
            Assert.Equal("3", strand.GetAttribute("stroke-width"));
            Assert.DoesNotContain("Z", strand.GetAttribute("d"));
            // The highlight repeats the strand's path exactly and is drawn white and unfilled on
            // top of it.
            Assert.Equal(strand.GetAttribute("d"), highlight.GetAttribute("d"));
            Assert.Equal("rgb(255, 255, 255)", highlight.GetAttribute("stroke"));
            Assert.Equal("none", highlight.GetAttribute("fill"));
            // Each rung is a closed path.
            Assert.All(paths.Skip(1).Take(20), rung => Assert.EndsWith("Z", rung.GetAttribute("d").Trim()));
        }

        [Fact]
        public void HelixProteinDrawsShadedCylindersJoinedByPipes()
        {
            XmlElement[] paths = Nodes("//s:g[@id='HelixProtein']//s:path").Cast<XmlElement>().ToArray();
            // All twelve paths share one shaded gradient family, because the fill is matched by
            // prefix.
            Assert.Equal(12, paths.Length);
            Assert.All(paths, p => Assert.StartsWith("url(#defaultShaded40", p.GetAttribute("fill")));
            // four cylinders 20 wide, 20 apart, their bodies from y 345 down to 375
            foreach (int x in new[] { 20, 60, 100, 140 })
                Assert.Single(paths, p => p.GetAttribute("d").StartsWith("M" + x + " 360 C" + x + " 360 " + x + " 375"));
        }

        [Fact]
        public void DNADrawsTwoStrandsOfHalfWaves()
        {
            XmlElement[] paths = Nodes("//s:g[@id='DNA']//s:path").Cast<XmlElement>().ToArray();
            // 180 long, a half wave every 10: 18 on each strand, 12 high
            Assert.Equal(36, paths.Length);
            // Only the end points of the curves count, so the 323 to 335 range below is the wave
            // height without its control points.
            double[][] points = paths.SelectMany(p => OnCurve(p.GetAttribute("d"))).ToArray();
            Assert.Equal(323, points.Min(p => p[1]));
            Assert.Equal(335, points.Max(p => p[1]));
            // The first strand starts at the bottom (335) and its half wave ends 10 further along
            // at the top.
            Assert.StartsWith("M220 335 C225 335 225 323 230 323", paths[0].GetAttribute("d"));
            // The second strand starts 4 to the right and in opposite phase, from the top down.
            Assert.StartsWith("M224 323 C229 323 229 335 234 335", paths[18].GetAttribute("d"));
        }

        [Fact]
        public void MembranesDrawALipidHeadWithTwoTailsPerElement()
        {
            XmlElement[] heads = Nodes("//s:g[@id='MembraneLine']/s:circle").Cast<XmlElement>().ToArray();
            // 36 heads and 72 lines make two tails per lipid.
            Assert.Equal(36, heads.Length);
            Assert.Equal(72, Nodes("//s:g[@id='MembraneLine']/s:line").Count);
            // The heads sit in two leaflets at y 430 and 450.
            Assert.All(heads, h => Assert.Contains(h.GetAttribute("cy"), new[] { "430", "450" }));
            Assert.All(heads, h => Assert.Equal("4.5", h.GetAttribute("r")));
            Assert.Equal("none", heads[0].GetAttribute("fill"));

            XmlNodeList ring = Nodes("//s:g[@id='MembraneEllipse']//s:circle");
            // The ellipse membrane also has two tails per head, 44 heads and 88 lines, and the
            // heads take a shaded gradient instead of no fill.
            Assert.Equal(44, ring.Count);
            Assert.Equal(88, Nodes("//s:g[@id='MembraneEllipse']//s:line").Count);
            Assert.All(ring.Cast<XmlElement>(), h => Assert.Equal("url(#defaultShaded51)", h.GetAttribute("fill")));
        }

        [Fact]
        public void PlasmidMapDrawsItsOriginTickRegionArrowAndMarker()
        {
            XmlElement tick = (XmlElement)svg.SelectSingleNode("//s:g[@id='Plasmidmap']/s:line", ns);
            // The ring is centred on (370, 440) with radius 40, so the 4-long tick from 402 to 398
            // straddles its top at y 400.
            Assert.Equal(new[] { "370", "402", "370", "398" }, new[] { "x1", "y1", "x2", "y2" }.Select(tick.GetAttribute));

            // the region: a 6 wide band on the ring from 12 o'clock to 3 o'clock, arrowhead at 3
            string region = Attr("//s:g[@id='Plasmidmap']/s:g[@id='Hollow']//s:path", "d");
            // The band's outer edge has radius 43 (397 = 440 - 43) and its inner edge radius 37
            // (403). The band is 6 wide, centred on the ring.
            Assert.StartsWith("M370 397 A43,43 0 0,1 ", region);
            // (410, 440) is 40 to the right of the centre, the arrowhead's point on the ring at 3
            // o'clock.
            Assert.Contains(" L410 440 ", region);
            Assert.Contains(" A37,37 0 0,0 370 403 Z", region);
            Assert.StartsWith("url(#", Attr("//s:g[@id='Hollow']//s:path", "fill"));

            // The origin label appears exactly once.
            Assert.Single(Nodes("//s:tspan[text()='ori']"));
        }

        [Fact]
        public void SolidHelixProteinIsFilledWithItsColour()
        {
            XmlNamespaceManager pageNs;
            // The same HelixProtein parameters as in the drawing, but with FillType Solid.
            XmlDocument page = Drawing.ConvertPage("<bioshape id=\"10\" Z=\"1\" BoundingBox=\"20 290 200 400\" FillType=\"Solid\" xyz=\"110 340 0\" MajorAxisEnd3D=\"200 340 0\""
                + " MinorAxisEnd3D=\"110 360 0\" BioShapeType=\"HelixProtein\" CylinderWidth=\"20\" CylinderHeight=\"30\" CylinderDistance=\"20\" PipeWidth=\"5\" HelixProteinExtra=\"10\"/>", out pageNs);
            XmlElement[] paths = page.SelectNodes("//s:g[@id='HelixProtein']//s:path", pageNs).Cast<XmlElement>().ToArray();
            Assert.Equal(12, paths.Length);
            // With Solid fill, every path is filled with rgb(0, 0, 0) instead of a defaultShaded
            // gradient.
            Assert.All(paths, p => Assert.Equal("rgb(0, 0, 0)", p.GetAttribute("fill")));
        }
    }
}
