/*
 * Draws a rounded frame around a query symbol's text. It takes the text box from BoundingBoxText,
 * or builds one around the symbol's first bounding-box point when that attribute is absent. The
 * box is widened on every side by a quarter of the symbol's bounding-box diagonal. The bottom edge
 * is raised by the distance from the box bottom to the baseline point P. Four straight edges and
 * four quadratic corners then form one closed spline.
 */
using System;

using System.Collections.Generic;

using translator;
using translator.utils;
using translator.graphics;

using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /**<summary>
     * This processor constructs query symbols in our .db model based on the
     * CDXML element:
     * 
     * kCDXGraphicType_Symbol.
     * </summary>
     */
    public class QuerySymbolsProcessor<E> : SymbolProcessor<E> where E : Environment
    {
        private const int DEFAULT_SYMBOL_LABEL_SIZE = 12;
        /// <summary>
        /// This is the half-width of a synthesized text box, which makes that box 18.75 wide and 12
        /// tall.
        /// </summary>
        private const double DEFAULT_SYMBOL_LABEL_MID_WIDTH = 9.375;
        /// <summary>
        /// This offset is used only for the fallback baseline: P.Y is set this far below the top of
        /// the symbol's bounding box.
        /// </summary>
        public const double DEFAULT_SYMBOL_BASELINE_OFFSET = 3.275;

        protected override void Process()
        {
            // The diagonal of this box, not of the text box, controls how far the frame is pushed
            // out.
            var bb = CDXMLProcessor<E>.ParsePoints(BoundingBox, this.Element);
            Point topLeftDb = bb[0];
            Point bottomRightDb = bb[1];

            IList<Point> bbt;
            var boundingBoxTextSet = Element.HasAttribute(CDXMLElementAttribute.BoundingBoxText.Label());
            if (boundingBoxTextSet)
            {
                bbt = CDXMLProcessor<E>.ParsePoints(Element.GetAttribute(CDXMLElementAttribute.BoundingBoxText.Label()), this.Element);
            }
            else
            {
                // Due to being formatted as a "Symbol", which is normally used for either:
                //  (1)Lone pair and radical symbols or
                //  (2)Symbol glyphs like "Bf4", "SO3", etc.
                //    We need to do special processing due to "Symbol" being forced into
                //    this serving the second case.
                bbt = new List<Point>();
                var bb2 = CDXMLProcessor<E>.ParsePoints(Element.GetAttribute(CDXMLElementAttribute.BoundingBox.Label()), this.Element);
                // If the first bounding-box point is (100,50), the synthesized text box runs from
                // (90.625,44) to (109.375,56).
                bbt.Add(new Point(bb2[0].X - DEFAULT_SYMBOL_LABEL_MID_WIDTH, bb2[0].Y - 6));
                bbt.Add(new Point(bb2[0].X + DEFAULT_SYMBOL_LABEL_MID_WIDTH, bb2[0].Y + 6));
            }

            Point topLeft = bbt[0];
            Point bottomRight = bbt[1];

            double padding = 4;

            Point P;
            if(Element.HasAttribute(CDXMLElementAttribute.P.Label()))
            {
                //The 'P' attribute indicates the baseline of the code text element.
                P = CDXMLProcessor<E>.ParseCoords(Element.GetAttribute(CDXMLElementAttribute.P.Label()), this.Element);
            }
            else
            {
                //If we were not given a baseline, then use this arbitrary one.
                P = new Point(topLeftDb.Y, topLeftDb.Y + DEFAULT_SYMBOL_BASELINE_OFFSET);
            }
            
            // This is the distance from the text-box bottom up to the baseline. Every bottom-edge
            // coordinate subtracts it, so the frame stops at the baseline rather than at the box
            // bottom.
            double baseline = bottomRight.Y - P.Y;

            // The diagonal is at least 1. For a box from (0,0) to (30,40) the diagonal is 50 and
            // the offset is 12.5, so the frame grows by 12.5 on each side.
            double labelLength = Math.Max(GeometricOperations.Distance(topLeftDb, bottomRightDb), 1);
            double offset = labelLength / 4;

            topLeft.X = topLeft.X - offset;
            topLeft.Y = topLeft.Y - offset;
            bottomRight.X = bottomRight.X + offset;
            bottomRight.Y = bottomRight.Y + offset;

            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();

            // Segments run clockwise on a y-down canvas: top edge, top-right corner, right edge,
            // bottom-right corner, bottom edge, bottom-left corner, left edge, top-left corner.
            // Each corner curve's third point is the sharp box corner, and the curves round off 4
            // units of each edge.
            segments.Add(new SegmentConfiguration(new Point(topLeft.X + padding, topLeft.Y), new Point(bottomRight.X - padding, topLeft.Y)));
            segments.Add(new QuadraticCurveConfiguration(new Point(bottomRight.X - padding, topLeft.Y), new Point(bottomRight.X, topLeft.Y + padding), new Point(bottomRight.X, topLeft.Y)));
            segments.Add(new SegmentConfiguration(new Point(bottomRight.X, topLeft.Y + padding), new Point(bottomRight.X, bottomRight.Y - padding - baseline)));
            segments.Add(new QuadraticCurveConfiguration(new Point(bottomRight.X, bottomRight.Y - padding - baseline), new Point(bottomRight.X - padding, bottomRight.Y - baseline), new Point(bottomRight.X, bottomRight.Y - baseline)));
            segments.Add(new SegmentConfiguration(new Point(bottomRight.X - padding, bottomRight.Y - baseline), new Point(topLeft.X + padding, bottomRight.Y - baseline)));
            segments.Add(new QuadraticCurveConfiguration(new Point(topLeft.X + padding, bottomRight.Y - baseline), new Point(topLeft.X, bottomRight.Y - padding - baseline), new Point(topLeft.X, bottomRight.Y - baseline)));
            segments.Add(new SegmentConfiguration(new Point(topLeft.X, bottomRight.Y - padding - baseline), new Point(topLeft.X, topLeft.Y + padding)));
            segments.Add(new QuadraticCurveConfiguration(new Point(topLeft.X, topLeft.Y + padding), new Point(topLeft.X + padding, topLeft.Y), new Point(topLeft.X, topLeft.Y)));

            SplineConfiguration conf = new SplineConfiguration(segments);
            // Bevel joins keep the straight-to-curve junctions from forming spikes.
            conf.LineJoin = LineJoin.Bevel;
            conf.StrokeWidth = LineWidth;
            conf.Color = Color;
            conf.ZOrder = ZOrder;
            this.ResultingConfiguration = conf;
        }
    }
}
