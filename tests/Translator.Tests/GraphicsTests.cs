/*
 * Checks the rectangles, ovals, brackets, symbols and orbitals that ChemDrawSVG writes for
 * data/Graphics.cdxml. The file is converted once into a static document shared by the tests. Node
 * fails with the query in its message when nothing matches, so a missing shape names its query
 * instead of throwing a null reference later. Count tallies regex matches of a path command letter
 * in path data. The last test converts its own page to check paint order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Translator.Tests
{
    /// <summary>Rectangles, ovals, brackets, symbols and orbitals of data/Graphics.cdxml as ChemDrawSVG writes them.</summary>
    public class GraphicsTests
    {
        /// <summary>
        /// Set through the out parameter of the Convert call below, when the static fields are
        /// initialized.
        /// </summary>
        static XmlNamespaceManager ns;
        static readonly XmlDocument svg = Drawing.Convert("Graphics.cdxml", out ns);

        static XmlNodeList Nodes(string xpath) { return svg.SelectNodes(xpath, ns); }

        static XmlElement Node(string xpath)
        {
            XmlElement found = (XmlElement)svg.SelectSingleNode(xpath, ns);
            Assert.True(found != null, "no " + xpath);
            return found;
        }

        /// <summary>
        /// The command is used as a regex pattern, so a letter such as "C" counts every capital C
        /// in the data.
        /// </summary>
        static int Count(string d, string command) { return Regex.Matches(d, command).Count; }

        [Fact]
        public void RectanglesAndOvalsAreDrawnFromTheirBoxAndAxes()
        {
            // The plain rectangle's outline spans x 40 to 100 and y 40 to 80.
            Assert.Equal("M40 80 L40 80 L100 80 L100 40 L40 40 Z", Node("//s:g[@id='Rectangle']/s:path[@fill='none' and starts-with(@d,'M40 ')]").GetAttribute("d"));

            // RoundEdge: four sides joined by four curves, the corners 800/100 * LineWidth deep; its shadow is a grey area
            string rounded = Node("//s:g[@id='Rectangle']/s:path[starts-with(@d,'M128 80 L172 80 C176.42 80 180 76.42 180 72 ')]").GetAttribute("d");
            // Each of the four rounded corners is one cubic curve, joined to the next by a
            // straight side.
            Assert.Equal(4, Count(rounded, "C"));
            Assert.Equal(4, Count(rounded, "L"));
            // The shadow is the grey-filled path.
            Assert.StartsWith("M1", Node("//s:g[@id='Rectangle']/s:path[@fill='rgb(192, 192, 192)']").GetAttribute("d"));

            // Oval: an ellipse of four curves along its 25 x 12 axes (less half the line), and its shadow
            XmlNodeList oval = Nodes("//s:g[@id='Oval'][s:path[starts-with(@d,'M200.5 60 C')]]/s:path");
            // The first of the two paths is the shadow and the second is the outline.
            Assert.Equal(2, oval.Count);
            Assert.Equal("rgb(192, 192, 192)", ((XmlElement)oval[0]).GetAttribute("fill"));
            // The shadow has more than four curves.
            Assert.True(Count(((XmlElement)oval[0]).GetAttribute("d"), "C") > 4);
            // The centre is 225 60, and the half-axes less half of a line width of 1 are 24.5 and
            // 11.5. That gives 225 + 24.5 = 249.5 on the right and 60 − 11.5 = 48.5 at the top.
            Assert.Contains("C238.52 71.5 249.5 66.35 249.5 60 C249.5 53.65 238.52 48.5 225 48.5", ((XmlElement)oval[1]).GetAttribute("d"));

            XmlElement circle = Node("//s:g[@id='Oval']/s:circle[@cx='295']");
            Assert.Equal("60", circle.GetAttribute("cy"));
            // A round oval comes out as a circle instead of a path, with radius 14.5 and no fill.
            Assert.Equal("14.5", circle.GetAttribute("r"));
            Assert.Equal("none", circle.GetAttribute("fill"));
        }

        [Fact]
        public void BracketsFollowTheirTypeAlongTheirLine()
        {
            XmlNodeList brackets = Nodes("//s:g[@id='Bracket']/s:path");
            Assert.Equal(3, brackets.Count);
            // The square bracket's arms run 4.12 from its line at x 40, at y 120 and 170.
            Assert.Equal("M35.88 120 L40 120 L40 170 L35.88 170", ((XmlElement)brackets[0]).GetAttribute("d").Trim());
            // The round bracket is a single arc of radius 50 from one end to the other.
            Assert.Equal("M90 120 A50,50 0 0,1 90 170", ((XmlElement)brackets[1]).GetAttribute("d").Trim());
            string curly = ((XmlElement)brackets[2]).GetAttribute("d");
            Assert.StartsWith("M136.88 170 ", curly);
            // 145 is halfway between 120 and 170, where the curly bracket's point reaches x
            // 143.12.
            Assert.Contains(" 143.12 145 ", curly);
            // The curly bracket is four curves and two straight pieces.
            Assert.Equal(4, Count(curly, "C"));
            Assert.Equal(2, Count(curly, "L"));
        }

        [Fact]
        public void SymbolsAreDotsSignsDaggersAndFramedLabels()
        {
            // The dot symbol is a black-filled circle.
            Assert.Equal("rgb(0, 0, 0)", Node("//s:circle[@cx='40' and @cy='200']").GetAttribute("fill"));
            // The two circles are 3.5 apart along x.
            Assert.Equal(new[] { "60", "63.5" }, Nodes("//s:g[@id='Radical31']/s:circle").Cast<XmlElement>().Select(c => c.GetAttribute("cx")));
            Assert.Single(Nodes("//s:g[@id='Radical32']/s:circle"));
            Assert.Equal(2, Nodes("//s:g[@id='Radical32']/s:line").Count);
            Assert.Equal(2, Nodes("//s:g[@id='Charge33']/s:line").Count);
            // This charge is an unfilled circle with one line.
            Assert.Equal("none", Node("//s:g[@id='Charge34']/s:circle[@cx='120']").GetAttribute("fill"));
            Assert.Single(Nodes("//s:g[@id='Charge34']/s:line"));
            // The first line starts at x 140 and the other two at 138.8.
            Assert.Equal(new[] { "140", "138.8", "138.8" }, Nodes("//s:g[@id='Charge35']/s:line").Cast<XmlElement>().Select(l => l.GetAttribute("x1")));

            // Racemic query symbol: its default label, in a rounded frame around it
            Assert.Equal("170", Node("//s:tspan[text()='Rac']").GetAttribute("x"));
            // The frame starts at 164.38 193.75 and turns its four corners with quadratic curves.
            string frame = Node("//s:path[starts-with(@d,'M164.38 193.75 L175.62 193.75 Q')]").GetAttribute("d");
            Assert.Equal(4, Count(frame, "Q"));
        }

        [Fact]
        public void OrbitalsAreLobesAroundTheirCenter()
        {
            string lobe = Node("//s:path[starts-with(@d,'M50 250 C')]").GetAttribute("d");
            // The lobe starts at 50 250 and passes through 50 230.
            Assert.Contains(" 50 230 ", lobe);
            Assert.Equal(2, Nodes("//s:g[@id='Orbital41']//s:path").Count);
            // The shaded lobe is filled by reference to a gradient with a matching id.
            Assert.Equal("url(#defaultShaded41)", Node("//s:g[@id='Orbital41']//s:path[contains(@d,' 90 230 ')]").GetAttribute("fill"));
            // The other lobe of the same orbital is filled white.
            Assert.Equal("rgb(255, 255, 255)", Node("//s:g[@id='Orbital41']/s:path[contains(@d,' 90 270 ')]").GetAttribute("fill"));
            Assert.Equal(2, Nodes("//s:g[@id='Orbital42']//s:path").Count);
            Assert.Equal(3, Nodes("//s:g[@id='Orbital43']//s:path").Count);
            // Orbitals 42, 43 and 44 draw two, three and four paths.
            Assert.Equal(4, Nodes("//s:g[@id='Orbital44']//s:path").Count);
            Assert.Equal("11.5", Node("//s:g[@id='Oval']/s:circle[@cx='250' and @cy='250']").GetAttribute("r"));
            Assert.Equal("rgb(255, 255, 255)", Node("//s:g[@id='Oval']/s:path[starts-with(@d,'M275.5 250 C')]").GetAttribute("fill"));
        }

        [Fact]
        public void ObjectsOfOneZOrderPaintInDrawingOrder()
        {
            XmlNamespaceManager pageNs;
            // Two overlapping filled rectangles and a text, all at Z 1. In the color table that
            // ConvertPage writes, colors 4 and 5 resolve to red and blue.
            XmlDocument page = Drawing.ConvertPage("<graphic id=\"10\" Z=\"1\" BoundingBox=\"100 100 40 40\" color=\"4\" GraphicType=\"Rectangle\" RectangleType=\"Filled\"/>"
                + "<graphic id=\"11\" Z=\"1\" BoundingBox=\"120 120 60 60\" color=\"5\" GraphicType=\"Rectangle\" RectangleType=\"Filled\"/>"
                + "<t id=\"12\" Z=\"1\" p=\"70 80\" BoundingBox=\"70 72 90 80\"><s font=\"3\" size=\"10\" face=\"0\" color=\"3\">AB</s></t>", out pageNs);
            // The XPath union returns nodes in document order, so this array lists the fills and
            // text in the order they are painted.
            string[] painted = page.SelectNodes("//s:g[@id='page']//s:path/@fill | //s:g[@id='page']//s:tspan/text()", pageNs).Cast<XmlNode>().Select(n => n.Value).ToArray();
            // Objects of equal Z keep the order in which the drawing lists them.
            Assert.Equal(new[] { "rgb(255, 0, 0)", "rgb(0, 0, 255)", "AB" }, painted);
        }
    }
}
