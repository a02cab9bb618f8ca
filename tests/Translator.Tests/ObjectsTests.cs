/*
 * Converts data/Objects.cdxml to SVG once and checks by XPath where the drawing puts each object.
 * The objects are a TLC plate and its spots, table cells, a stoichiometry grid, an inline PNG,
 * object tags, an alternative group frame, constraint and geometry marks, and a spectrum plot. The
 * coordinates are compared as the strings the SVG holds.
 */
using System.Xml;
using Xunit;

namespace Translator.Tests
{
    /// <summary>TLC plates, tables, grids, images, object tags, alternative groups, 3D query features and spectra of data/Objects.cdxml as ChemDrawSVG writes them.</summary>
    public class ObjectsTests
    {
        /// <summary>
        /// Declared before svg so that Drawing.Convert can fill it through its out parameter while
        /// the static svg field is initialised. Every query uses it to resolve the "s:" prefix.
        /// </summary>
        static XmlNamespaceManager ns;
        static readonly XmlDocument svg = Drawing.Convert("Objects.cdxml", out ns);

        static XmlNodeList Nodes(string xpath) { return svg.SelectNodes(xpath, ns); }

        /// <summary>
        /// Fails with the XPath in the message when nothing matches, so a missing element reads as
        /// a clear failure rather than a cast or null error later.
        /// </summary>
        static XmlElement Node(string xpath)
        {
            XmlElement found = (XmlElement)svg.SelectSingleNode(xpath, ns);
            Assert.True(found != null, "no " + xpath);
            return found;
        }

        [Fact]
        public void TlcPlateDrawsBorderFractionLinesAndOneSpotPerLane()
        {
            Assert.Equal("M40 200 L40 200 L120 200 L120 300 L40 300 Z", Node("//s:g[@id='TlcPlate']/s:path").GetAttribute("d"));
            // origin and solvent front: dashed, a tenth of the height from bottom and top
            Assert.Equal(2, Nodes("//s:g[@id='TlcPlate']/s:line[@stroke-dasharray and @x1='40' and @x2='120' and (@y1='290' or @y1='210')]").Count);
            XmlNodeList lanes = Nodes("//s:g[@id='TlcPlate']/s:g[@id='TLCLane']");
            // The two lanes sit at thirds of the plate's width from 40 to 120: x 66.67 and 93.33.
            Assert.Equal(2, lanes.Count);
            // a round spot is an ellipse at Rf 0.5 between origin and front; a wide one an oval path at Rf 0.25
            XmlElement round = (XmlElement)lanes[0].SelectSingleNode("s:ellipse", ns);
            // Rf 0.5 between origin 290 and front 210 gives y 250.
            Assert.Equal("66.67 250 3 3", round.GetAttribute("cx") + " " + round.GetAttribute("cy") + " " + round.GetAttribute("rx") + " " + round.GetAttribute("ry"));
            // Rf 0.25 gives 290 − 0.25 × 80 = 270. The oval's path starts 4 left of the lane
            // centre, at 89.33.
            Assert.StartsWith("M89.33 270 C89.33 271.1 91.13 272 93.33 272", ((XmlElement)lanes[1].SelectSingleNode("s:path", ns)).GetAttribute("d"));
        }

        [Fact]
        public void TableDrawsCellGridWithBordersAndCellContentInsideItsCell()
        {
            // The table's white-filled paths are counted, then its vertical lines (both x equal)
            // and its horizontal lines (both y equal).
            Assert.Equal(2, Nodes("//s:g[@id='Table']/s:path[@fill='rgb(255, 255, 255)']").Count);
            Assert.Equal(3, Nodes("//s:g[@id='Table']/s:line[@x1=@x2]").Count);
            Assert.Equal(4, Nodes("//s:g[@id='Table']/s:line[@y1=@y2]").Count);
            // The stroke width of 2 marks this as a border line rather than a thin grid line.
            Assert.Equal("2", Node("//s:g[@id='Table']/s:line[@y1='140' and @x1='299.5']").GetAttribute("stroke-width"));

            // each cell is a page clipped to its place in the table
            XmlElement clip = Node("//s:clipPath[@id='51']/s:rect");
            Assert.Equal("300.5 120.5 39 18.5", clip.GetAttribute("x") + " " + clip.GetAttribute("y") + " " + clip.GetAttribute("width") + " " + clip.GetAttribute("height"));
            // Text in a cell is checked inside the group clipped to that cell, so content is
            // matched to the cell that holds it.
            Assert.Equal("305", Node("//s:g[@clip-path='url(#51)']//s:tspan[text()='mp']").GetAttribute("x"));
            Assert.Equal("345", Node("//s:g[@clip-path='url(#55)']//s:tspan[text()='78 C']").GetAttribute("x"));
        }

        [Fact]
        public void StoichiometryGridFramesReactantAndProductColumns()
        {
            // The reactant frame spans x 40 to 140, and the product frame starts 5 further right,
            // at 145.
            Assert.Equal("M40 345.36 L140 345.36 L140 372.14 L40 372.14 L40 345.36 Z", Node("//s:g[@id='StoichiometryGrid']/s:path[@fill='none'][1]").GetAttribute("d"));
            Assert.StartsWith("M145 345.36 L245 345.36", Node("//s:g[@id='StoichiometryGrid']/s:path[@fill='none'][2]").GetAttribute("d"));
            // Each heading is set 5 in from the left edge of its frame, at 45 and 150.
            Assert.Equal("45", Node("//s:g[@id='StoichiometryGrid']//s:tspan[text()='R e a c t a n t s']").GetAttribute("x"));
            Assert.Equal("150", Node("//s:g[@id='StoichiometryGrid']//s:tspan[text()='P r o d u c t s']").GetAttribute("x"));
            Assert.Equal("370", Node("//s:tspan[text()='28 g']").GetAttribute("y"));
        }

        [Fact]
        public void EmbeddedPngBecomesAnInlineImageInItsBox()
        {
            XmlElement image = Node("//s:image[@x='200']");
            // The image keeps the box's place and size.
            Assert.Equal("200 20 20", image.GetAttribute("y") + " " + image.GetAttribute("width") + " " + image.GetAttribute("height"));
            // The PNG bytes are carried in a base64 data URI, and the test compares its tail with
            // the file's data.
            Assert.EndsWith(";base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC", image.GetAttribute("xlink:href"));
        }

        [Fact]
        public void ObjectTagsWriteTheirTextBesideBondOrAtTheirPlace()
        {
            Assert.Equal(3, Nodes("//s:g[@id='ObjectTag']//s:tspan").Count);
            // on a bond, "auto" places the tag beside the bond, not at its own p (40 36)
            XmlElement ring = Node("//s:g[@id='ObjectTag']//s:tspan[text()='ring']");
            Assert.Equal("39.92 59.17", ring.GetAttribute("x") + " " + ring.GetAttribute("y"));
            XmlElement distance = Node("//s:g[@id='ObjectTag']//s:tspan[text()='0-2.5']");
            // A tag not on a bond is written at its own place.
            Assert.Equal("70 64", distance.GetAttribute("x") + " " + distance.GetAttribute("y"));
        }

        [Fact]
        public void AlternativeGroupDrawsFrameAndLineUnderItsLabel()
        {
            Assert.Equal("M300 40 L400 40 L400 90 L300 90 L300 40", Node("//s:g[@id='AlternativeGroup']/s:path").GetAttribute("d"));
            XmlElement line = Node("//s:g[@id='AlternativeGroup']/s:line");
            // The line under the label spans the frame's full width, from 300 to 400, at y 60.
            Assert.Equal("300 60 400 60", line.GetAttribute("x1") + " " + line.GetAttribute("y1") + " " + line.GetAttribute("x2") + " " + line.GetAttribute("y2"));
            Assert.NotNull(Node("//s:tspan[text()='R1 =']"));
        }

        [Fact]
        public void ConstraintsAndGeometriesAreDrawnOnTheirBasisAtoms()
        {
            // distance 3-5: a dashed line between the atoms; angle 3-4-5: an arc around atom 4
            XmlElement distance = Node("//s:line[@stroke-dasharray and @x1='40' and @y1='50']");
            Assert.Equal("64.94 50", distance.GetAttribute("x2") + " " + distance.GetAttribute("y2"));
            string arc = Node("//s:g[@id='Angle']/s:path").GetAttribute("d");
            Assert.StartsWith("M58.7 46.4 C", arc);
            Assert.EndsWith(" 46.24 46.4 ", arc);

            // centroid of 3 4 5: a cross at (52.47, 47.6); line from the centroid to atom 4
            XmlNodeList geometries = Nodes("//s:g[@id='Geometry']");
            Assert.Equal(2, geometries.Count);
            // Both strokes of the cross span x 50.07 to 54.87, which is 2.4 either side of the
            // centroid's x of 52.47.
            Assert.Equal(2, geometries[0].SelectNodes("s:line[@x1='50.07' and @x2='54.87']", ns).Count);
            XmlElement line = (XmlElement)geometries[1].SelectSingleNode("s:line", ns);
            // Atom 4 shares the centroid's x, so the line to it is vertical.
            Assert.Equal("52.47 47.6 52.47 42.8", line.GetAttribute("x1") + " " + line.GetAttribute("y1") + " " + line.GetAttribute("x2") + " " + line.GetAttribute("y2"));
        }

        [Fact]
        public void SpectrumDrawsTraceFrameAndLabelledTicks()
        {
            // twelve Y values from XLow 0 by XSpacing 1; the 7 peak reaches the top of the plot
            string trace = Node("//s:g[@id='Spectrum']/s:path[@stroke-width='0.5']").GetAttribute("d");
            Assert.Equal(13, trace.Split('L').Length);
            Assert.Contains("L425.75 215 ", trace);
            // The frame spans x 338 to 455 and y 212.65 to 264.35. The trace is told apart from it
            // by its 0.5 stroke width.
            Assert.Equal("M455 212.65 L338 212.65 L338 264.35 L455 264.35 L455 212.65", Node("//s:g[@id='Spectrum']/s:path[@fill='none' and not(@stroke-width)]").GetAttribute("d"));
            // The x-axis labels are centred under their ticks, and the y-axis labels are
            // right-aligned against the axis.
            Assert.Equal("406.25", Node("//s:g[@id='Spectrum']/s:g/s:text[@text-anchor='middle']/s:tspan[text()='5']").GetAttribute("x"));
            Assert.Equal(4, Nodes("//s:g[@id='Spectrum']/s:g/s:text[@text-anchor='end']").Count);
        }
    }
}
