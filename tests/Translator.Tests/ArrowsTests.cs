/*
 * Converts the arrow drawing to SVG once for the whole class and checks it with XPath in the s
 * namespace. The shafts, heads, outlines and curves are matched by exact coordinates and exact
 * path data. Each arrow kind is checked in both of its rows, so the two encodings must produce the
 * same shapes.
 */
using System.Linq;
using System.Xml;
using Xunit;

namespace Translator.Tests
{
    /// <summary>
    /// data/Arrows.cdxml holds each arrow kind twice: as ChemDraw's newer &lt;arrow&gt; (rows y=30, 80; the
    /// retrosynthetic one inside a group) and as the older &lt;graphic GraphicType="Line|Arc"&gt; (rows y=130, 180),
    /// plus an open curve with an arrowhead and a closed curve.
    /// </summary>
    public class ArrowsTests
    {
        /// <summary>
        /// ns has no initializer of its own. Convert fills it through out while svg is being
        /// initialized, so both are set before any test runs.
        /// </summary>
        static XmlNamespaceManager ns;
        static readonly XmlDocument svg = Drawing.Convert("Arrows.cdxml", out ns);

        /// <summary>
        /// Every query uses the s prefix resolved through ns. Without ns, the prefixed XPath could
        /// not be evaluated.
        /// </summary>
        static XmlNodeList All(string xpath) { return svg.SelectNodes(xpath, ns); }

        /// <summary>
        /// Returns the d attribute of each match in document order, which the ordered Equal
        /// comparisons below depend on.
        /// </summary>
        static string[] Paths(string xpath) { return All(xpath).Cast<XmlElement>().Select(p => p.GetAttribute("d")).ToArray(); }

        [Fact]
        public void PlainAndResonanceArrowsDrawAShaftEndingAtFilledHeads()
        {
            foreach (string y in new[] { "30", "130" })
            {
                // The plain arrow's shaft stops at 92.25, short of the tip at 100, and its filled
                // head path starts at the tip.
                Assert.Single(All("//s:g[@id='Arrow'][s:line[@x1='92.25' and @x2='40' and @y1='" + y + "']]"
                    + "/s:path[starts-with(@d,'M100 " + y + " L90 ') and @fill='rgb(0, 0, 0)']"));
                // The resonance arrow has two filled heads, one at each end of the shaft from
                // 362.25 to 317.75.
                Assert.Equal(2, All("//s:g[@id='Arrow'][s:line[@x1='362.25' and @x2='317.75' and @y1='" + y + "']]"
                    + "/s:path[@fill='rgb(0, 0, 0)']").Count);
            }
        }

        [Fact]
        public void EquilibriumAndRetrosyntheticArrowsDrawTwoShafts()
        {
            // Four groups match, because the equilibrium arrow and the retrosynthetic arrow each
            // appear once in each of the two rows.
            Assert.Equal(4, All("//s:g[@id='Arrow']/s:g[@id='Equilibrium Arrow'][count(s:line)=2]").Count);
            // equilibrium: shafts 3 apart, each with a filled half head at the opposite end
            foreach (string y in new[] { "28.5", "128.5" })
            {
                // y = 28.5 is 1.5 above the row line at 30, which places the upper shaft of the
                // 3-apart pair.
                XmlNodeList arrow = All("//s:g[@id='Arrow'][s:g/s:line[@x1='183.75' and @y1='" + y + "']]");
                Assert.Single(arrow);
                Assert.Equal(2, arrow[0].SelectNodes("s:path[@fill='rgb(0, 0, 0)']", ns).Count);
            }
            // retrosynthetic (the grouped one joined to its superseded graphic): shafts stop at an open angle head
            Assert.Equal(2, All("//s:g[@id='Equilibrium Arrow']/s:line[@x1='277' and @x2='220']").Count);
            // One shaft of each retrosynthetic arrow ends at 277 and the other at 275, and both
            // start at 220.
            Assert.Equal(2, All("//s:g[@id='Equilibrium Arrow']/s:line[@x1='275' and @x2='220']").Count);
            // The open head runs 8.75 above and below the row, with its point at x 280, and is
            // left unfilled.
            Assert.Equal(new[] { "M270 21.25 L280 30 L270 38.75 ", "M270 121.25 L280 130 L270 138.75 " },
                Paths("//s:g[@id='Arrow'][s:g[@id='Equilibrium Arrow']]/s:path[@fill='none']"));
        }

        [Fact]
        public void HollowArrowsDrawOneOutline()
        {
            // One closed outline per hollow arrow. The first shaft is 4 high (28 to 32), the
            // second 10 high (125 to 135). Both heads run from x 451.25 to a point at 460, 8.75 to
            // either side of the row.
            Assert.Equal(new[] {
                "M400 28 L451.25 28 L451.25 21.25 L460 30 L451.25 38.75 L451.25 32 L400 32 Z",
                "M400 125 L451.25 125 L451.25 121.25 L460 130 L451.25 138.75 L451.25 135 L400 135 Z" },
                Paths("//s:g[@id='Hollow']/s:path[@fill='none']"));
        }

        [Fact]
        public void WavyLinesDrawHalfCircleWaves()
        {
            // The two wavy lines are the page-level paths that start at x 100.
            string[] waves = Paths("//s:g[@id='page']/s:path[starts-with(@d,'M100 ')]");
            Assert.Equal(2, waves.Length);
            // 30 half-circle arcs of radius 2 each advance by 4, so they cover 100 - 40 = 60.
            Assert.All(waves, d => Assert.Equal(30, d.Split('A').Length - 1));
            Assert.EndsWith("A2,2 180 0,0 40 80 ", waves[0]);
            Assert.EndsWith("A2,2 180 0,0 40 180 ", waves[1]);
        }

        [Fact]
        public void HeadlessLinesAndArcsDrawTheBareStroke()
        {
            // The equal y1 and y2 make each bare line horizontal, from 190 to 130.
            Assert.Equal(2, All("//s:g[@id='page']/s:line[@x1='190' and @x2='130' and @y1=@y2]").Count);
            // Each headless arc is drawn as a single cubic, a quarter turn of radius 20 between
            // (330, 100) and (350, 80).
            Assert.Equal(new[] { "M330 100 C340.58 100 350 90.58 350 80 ", "M350 180 C350 169.42 340.58 160 330 160 " },
                Paths("//s:g[@id='page']/s:path[starts-with(@d,'M330 100') or starts-with(@d,'M350 180')]"));
        }

        [Fact]
        public void ArcArrowsDrawTheArcAndAHeadAtItsStart()
        {
            foreach (string y in new[] { "80", "180" })
            {
                // Picks the head path at (270, y) inside the group whose unfilled arc starts at x
                // 268.5 and passes through (230, y).
                XmlNodeList arrow = All("//s:g[@id='Arrow'][s:path[@fill='none' and starts-with(@d,'M268.5 ')"
                    + " and contains(@d,' 230 " + y + " ')]]/s:path[starts-with(@d,'M270 " + y + " L')]");
                Assert.Single(arrow);
                Assert.Equal("rgb(0, 0, 0)", ((XmlElement)arrow[0]).GetAttribute("fill"));
            }
        }

        [Fact]
        public void CurvesDrawCubicBeziers()
        {
            // The open curve is one cubic from (40, 240) to (100, 240), followed by its closed
            // arrowhead that ends on the curve's end point. The closed curve is two cubics joined
            // into a loop.
            Assert.Equal(new[] {
                "M40 240 C60 210 80 270 100 240 ",
                "M103.74 234.38 L101.39 242.43 L100 240 L97.23 239.65 Z",
                "M160 220 C180 220 180 260 160 260 C140 260 140 220 160 220 Z" },
                Paths("//s:g[@id='Spline']/s:path"));
        }
    }
}
