/*
 * Converts data/Bonds.cdxml to SVG once, when the class is first used, and checks the drawn
 * geometry rather than exact markup. Bond groups are found by the points their path data passes
 * through. Widths, lengths and orderings are measured from the numbers in path d attributes or
 * line attributes. All queries use the prefix s from the namespace manager that the conversion
 * returns. Two tests convert small inline documents through Drawing.ConvertPage for cases the
 * sample file doesn't hold.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Translator.Tests
{
    /// <summary>Bonds, atom nodes and text labels of data/Bonds.cdxml as ChemDrawSVG draws them.</summary>
    public class BondsTests
    {
        /// <summary>
        /// Has no initializer of its own; it is filled as the out argument when svg is initialized.
        /// </summary>
        static readonly XmlNamespaceManager ns;
        static readonly XmlDocument svg = Drawing.Convert("Bonds.cdxml", out ns);

        static XmlNodeList All(string xpath) { return svg.SelectNodes(xpath, ns); }

        /// <summary>The group of the given id holding a path through both points ("x y").</summary>
        static XmlElement Bond(string id, string begin, string end)
        {
            // Each point must follow an L and be followed by a space, so "128.8 100" does not
            // match "128.8 1005", and a point that appears only after the opening M is not found.
            // The id sits inside single quotes, so it must not contain one. Returns null when no
            // group matches.
            return (XmlElement)svg.SelectSingleNode("//s:g[@id='" + id + "'][s:path[contains(@d,'L" + begin + " ') and contains(@d,'L" + end + " ')]]", ns);
        }

        static double[][] Points(XmlNode path)
        {
            // Takes every signed decimal in d, skipping command letters, and pairs them in order.
            // Example: "M1 2 L3 4 Z" gives [1,2] and [3,4]. Arc commands add radii and flags to
            // the stream, so the pairs are coordinates only for paths of moves and lines. An odd
            // trailing number is dropped.
            double[] v = Regex.Matches(path.Attributes["d"].Value, @"-?\d+(\.\d+)?").Cast<Match>().Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
            return Enumerable.Range(0, v.Length / 2).Select(i => new[] { v[2 * i], v[2 * i + 1] }).ToArray();
        }

        static double Distance(double[] a, double[] b) { return Math.Sqrt(Math.Pow(a[0] - b[0], 2) + Math.Pow(a[1] - b[1], 2)); }

        /// <summary>Largest distance between two points of a path.</summary>
        static double Size(XmlNode path) { double[][] p = Points(path); return p.SelectMany(a => p.Select(b => Distance(a, b))).Max(); }

        [Fact]
        public void SolidBondsDrawOneLinePerOrderAndBoldAsAWideBar()
        {
            // Expected path and line counts for bond orders 1, 2 and 3: each bond has one path,
            // and each further order adds one line element.
            int[][] linesOfOrders = { new[] { 1, 0 }, new[] { 1, 1 }, new[] { 1, 2 } };
            // Matched by one end while excluding paths through 128.8 100, the end shared with the
            // next bond.
            XmlElement first = (XmlElement)svg.SelectSingleNode("//s:g[@id='Solid'][s:path[contains(@d,'L114.4 91.7 ') and not(contains(@d,'L128.8 100 '))]]", ns);
            XmlElement[] bonds = { first, Bond("Solid", "114.4 91.7", "128.8 100"), Bond("Solid", "128.8 100", "143.2 91.7") };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(linesOfOrders[i][0], bonds[i].SelectNodes("s:path", ns).Count);
                Assert.Equal(linesOfOrders[i][1], bonds[i].SelectNodes("s:line", ns).Count);
            }
            double[][] bold = Points(Bond("Bold", "143.2 91.7", "157.6 100").SelectSingleNode("s:path", ns));
            // The distance between points 4 and 6 is taken as the bar's width, about 4 for the
            // bold bond. Points 1 and 3 of a plain single bond are about 1 apart.
            Assert.InRange(Distance(bold[4], bold[6]), 3.5, 4.5);
            double[][] single = Points(bonds[0].SelectSingleNode("s:path", ns));
            Assert.InRange(Distance(single[1], single[3]), 0.9, 1.1);

            // Order 1.5 with a dashed second line: the bond and dash pieces
            XmlElement dashedDouble = Bond("Solid", "157.6 180", "172 171.7");
            Assert.Equal(2, dashedDouble.SelectNodes("s:path", ns).Count);
            Assert.Equal(2, dashedDouble.SelectNodes("s:line", ns).Count);

            // a single bond kept centred from an earlier double bond has no mitred ends: still one line, also where it is crossed
            XmlNamespaceManager pageNs;
            XmlDocument page = Drawing.ConvertPage("<fragment id=\"2\"><n id=\"3\" p=\"110 130\"/><n id=\"4\" p=\"130 130\"/><n id=\"5\" p=\"120 120\"/>"
                + "<n id=\"6\" p=\"120 140\"/><n id=\"7\" p=\"150 100\"/><n id=\"8\" p=\"160 110\"/><b id=\"9\" B=\"3\" E=\"4\" Z=\"5\" DoublePosition=\"Center\"/>"
                + "<b id=\"10\" B=\"5\" E=\"6\" Z=\"9\"/><b id=\"11\" B=\"7\" E=\"8\" DoublePosition=\"Center\"/></fragment>", out pageNs);
            // Nodes 3 and 4 lie on y 130 and nodes 5 and 6 on x 120, so bonds 9 and 10 cross at
            // 120 130.
            Assert.Equal(2, page.SelectNodes("//s:g[@id=\"Bond's parts\"]/s:path", pageNs).Count);
            // Bond 11 runs from node 7 at 150 100 to node 8 at 160 110, so a line element with
            // those ends shows it drawn as one line.
            Assert.NotNull(page.SelectSingleNode("//s:g[@id='Solid']/s:line[@x1='150' and @y2='110']", pageNs));
        }

        [Fact]
        public void WedgesWidenTowardsTheirWideEnd()
        {
            double[][] begin = Points(Bond("WedgeBegin", "100 140", "114.4 131.7").SelectSingleNode("s:path", ns));
            // Width is read near each end from points 1 and 3 and from points 4 and 6. It must be
            // under 1.5 at the narrow end and over 6 at the wide end; WedgeEnd swaps the two.
            Assert.True(Distance(begin[1], begin[3]) < 1.5 && Distance(begin[4], begin[6]) > 6);
            double[][] end = Points(Bond("WedgeEnd", "114.4 131.7", "128.8 140").SelectSingleNode("s:path", ns));
            Assert.True(Distance(end[1], end[3]) > 6 && Distance(end[4], end[6]) < 1.5);

            // hashed wedges: six bars growing from the narrow end (first for Begin, last for End)
            double[] grow = All("//s:g[@id='Wedged Hash Begin Bond']/s:path").Cast<XmlNode>().Select(Size).ToArray();
            double[] shrink = All("//s:g[@id='Wedged Hash End Bond']/s:path").Cast<XmlNode>().Select(Size).ToArray();
            // Size gives each hash bar's longest span. Sorting then checks that bars lengthen
            // along the Begin wedge and shorten along the End wedge, and the last Begin bar must
            // be more than twice the first.
            Assert.Equal(6, grow.Length);
            Assert.Equal(grow.OrderBy(x => x), grow);
            Assert.Equal(shrink.OrderByDescending(x => x), shrink);
            Assert.True(grow[5] > 2 * grow[0]);

            // hollow wedge: an outline of four pieces, apex at node 35, wide side at node 36
            XmlNodeList hollow = All("//s:g[@id='HollowWedgeBegin']/s:path");
            Assert.Equal(4, hollow.Count);
            string outline = string.Join(" ", hollow.Cast<XmlNode>().Select(p => p.Attributes["d"].Value));
            Assert.Contains("L157.6 140 ", outline);
            Assert.Contains("L173.5 134.3 ", outline);
            Assert.Contains("L170.5 129.1 ", outline);
        }

        [Fact]
        public void HashDashWavyDoubleEitherAndDativeBondsDrawTheirPattern()
        {
            // Five hash lines, each about 4 long as measured from its x1, y1, x2 and y2
            // attributes.
            XmlNodeList hashes = All("//s:g[@id='Hash Bond']/s:line");
            Assert.Equal(5, hashes.Count);
            foreach (XmlElement l in hashes)
            {
                Func<string, double> v = a => double.Parse(l.GetAttribute(a), CultureInfo.InvariantCulture);
                Assert.InRange(Distance(new[] { v("x1"), v("y1") }, new[] { v("x2"), v("y2") }), 3.9, 4.1);
            }
            Assert.Equal(4, All("//s:g[@id='Dash']/s:path").Count);

            // Found by its start point. Fill none keeps the arcs an open wave, and at least four "
            // A" commands make it a wave rather than a single curve.
            XmlElement wavy = (XmlElement)svg.SelectSingleNode("//s:path[starts-with(@d,'M128.8 180 A')]", ns);
            Assert.Equal("none", wavy.GetAttribute("fill"));
            Assert.True(Regex.Matches(wavy.GetAttribute("d"), " A").Count >= 4);

            // double either (Wavy, Order 2): two lines crossing, from each end to the other end's offset
            XmlNodeList crossed = All("//s:g[@id='Wavy']/s:path");
            Assert.Equal(2, crossed.Count);
            Assert.Contains("L143.2 171.7 ", crossed[0].Attributes["d"].Value);
            Assert.Contains("L157.6 180 ", crossed[1].Attributes["d"].Value);

            // dative: an arrowhead pointing at the NH3+ label and the shaft
            XmlNodeList dative = All("//s:g[@id='Arrow']/s:path");
            Assert.Equal(2, dative.Count);
            // The first point of the first path is the arrow tip: between x 162 and 172 and above
            // y 97, since SVG y grows downward. " C" shows the head is drawn with a cubic curve.
            double[] tip = Points(dative[0])[0];
            Assert.True(tip[0] > 162 && tip[0] < 172 && tip[1] < 97);
            Assert.Contains(" C", dative[0].Attributes["d"].Value);
        }

        [Fact]
        public void CrossedBondIsCutWhereTheUpperBondPassesOver()
        {
            XmlNodeList parts = All("//s:g[@id='Solid']/s:g[@id=\"Bond's parts\"]/s:path");
            Assert.Equal(2, parts.Count);
            // each part a whole bar: its four corners
            Assert.All(parts.Cast<XmlNode>(), p => Assert.Equal(4, Points(p).Select(q => q[0] + " " + q[1]).Distinct().Count()));
            double[] xs = parts.Cast<XmlNode>().SelectMany(Points).Select(p => p[0]).ToArray();
            // No x falls between 213 and 217, leaving a gap around x 215 where the vertical bond
            // from 215 130 to 215 155 passes. Together the parts still reach below 200.5 and above
            // 229.5.
            Assert.False(xs.Any(x => x > 213 && x < 217));
            Assert.True(xs.Min() < 200.5 && xs.Max() > 229.5);
            Assert.NotNull(Bond("Solid", "215 130", "215 155"));
        }

        [Fact]
        public void NodesDrawHydrogenDotDashAndAttachmentPoint()
        {
            // Matched on exact centre strings, so the converter must write 128.8 and 140 in that
            // form.
            XmlElement dot = (XmlElement)svg.SelectSingleNode("//s:circle[@cx='128.8'][@cy='140']", ns);
            Assert.Equal("2.5", dot.GetAttribute("r"));

            XmlNodeList dash = All("//s:g[@id='HDash34']/s:line");
            Assert.Equal(2, dash.Count);
            foreach (XmlElement l in dash)
            {
                // Equal y1 and y2 make each line horizontal, and a y under 131.7 puts it above
                // that level in SVG coordinates.
                Assert.Equal(l.GetAttribute("y1"), l.GetAttribute("y2"));
                Assert.True(double.Parse(l.GetAttribute("y1"), CultureInfo.InvariantCulture) < 131.7);
            }

            // A closed diamond centred on 215 155 with corners 4.75 away: 215 - 4.75 = 210.25 and
            // 155 - 4.75 = 150.25.
            Assert.Equal("M210.25 155 L215 150.25 L219.75 155 L215 159.75 Z", svg.SelectSingleNode("//s:g[@id='Diamond84']/s:path/@d", ns).Value);
            Assert.Equal("1", svg.SelectSingleNode("//s:g[@id='Diamond84']//s:tspan", ns).InnerText);
        }

        [Fact]
        public void LabelsAndCaptionsSetFormulaNumbersAndChargesSmall()
        {
            // Flattens a text's runs into content, font size and sign of dy. dy is relative to the
            // previous run, so 1 means shifted down, -1 means shifted back up, and a run without
            // dy counts as 0. Example: "3/7.5/1" is a 7.5-size digit below the size-10 line.
            Func<string, string[]> runs = first => svg.SelectSingleNode("//s:text[s:tspan[1]='" + first + "']", ns).ChildNodes.Cast<XmlElement>()
                .Select(t => t.InnerText + "/" + t.GetAttribute("font-size") + "/" + Math.Sign(t.HasAttribute("dy") ? double.Parse(t.GetAttribute("dy"), CultureInfo.InvariantCulture) : 0)).ToArray();

            // the left-hand CH3 is turned round to H3C
            Assert.Equal(new[] { "H/10/0", "3/7.5/1", "C/10/-1" }, runs("H"));
            Assert.Equal(new[] { "NH/10/0", "3/7.5/1", "+/7.5/-1" }, runs("NH"));
            // Each small digit drops and the run after it rises again, so the signs alternate 1
            // and -1.
            Assert.Equal(new[] { "Fe/10/0", "2/7.5/1", "(SO/10/-1", "4/7.5/1", ")/10/-1", "3/7.5/1" }, runs("Fe"));
            Assert.Equal(new[] { "R1 > 0/10/0" }, runs("R1 > 0"));

            XmlElement rotated = (XmlElement)svg.SelectSingleNode("//s:text[s:tspan='trans']", ns);
            Assert.Contains("rotate(90)", rotated.GetAttribute("transform"));
            // every shape, the turned caption too, lies inside the drawing's bounding box
            Assert.Equal("85 80 175 120", svg.DocumentElement.GetAttribute("viewBox"));
        }

        [Fact]
        public void EachTextKeepsItsOwnLineSpacing()
        {
            // a caption after a larger text, and a line after a subscript: neither takes the other's height or shift
            XmlNamespaceManager pageNs;
            // Text 12 mixes size-10 runs with a face 32 "3" and starts a new line inside its last
            // run.
            XmlDocument page = Drawing.ConvertPage("<t id=\"10\" p=\"100 100\" BoundingBox=\"100 80 200 102\"><s font=\"3\" size=\"30\" face=\"0\">Big</s></t>"
                + "<t id=\"11\" p=\"100 150\" BoundingBox=\"100 142.5 140 170\"><s font=\"3\" size=\"10\" face=\"0\">first\nsecond</s></t>"
                + "<t id=\"12\" p=\"100 200\" BoundingBox=\"100 192 140 225\"><s font=\"3\" size=\"10\" face=\"0\">CH</s><s font=\"3\" size=\"10\" face=\"32\">3</s>"
                + "<s font=\"3\" size=\"10\" face=\"0\">\nOH</s></t>", out pageNs);
            Func<string, XmlElement> line = text => (XmlElement)page.SelectSingleNode("//s:tspan[text()='" + text + "']", pageNs);
            // The second line must sit 11.64 below text 11's p of 150, and OH 16.19 below text
            // 12's p of 200. OH has an absolute y and no dy, so no subscript shift is carried into
            // it.
            Assert.Equal("161.64", line("second").GetAttribute("y"));
            Assert.Equal("216.19", line("OH").GetAttribute("y"));
            Assert.False(line("OH").HasAttribute("dy"));
        }
    }
}
