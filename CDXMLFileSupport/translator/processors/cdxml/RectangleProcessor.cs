/*
 * Draws a rectangle whose corner points come from CommonRectangleProcessor, with optional shadow,
 * fade and shading layers. Layers are added to the composite in the order shadow, faded fill,
 * shading, outline, which matches the stacking the inline comments describe. The shadow is built
 * with GDI+ regions: the main rectangle is cut out of an offset rectangle, and the remainder is
 * flattened back into line segments.
 */
using System;

using System.Collections.Generic;
using System.Drawing;

using System.Drawing.Drawing2D;

using translator;
using translator.graphics;
using translator.graphics.gradients;
using translator.utils;

using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using GdiPlusHelper.Dom;

using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
    /** <summary>
     * This processor builds an AST for the following CDXML element:
     * 
     * kCDXGraphicType_Rectangle
     * </summary>
     */
    public class RectangleProcessor<E> : CommonRectangleProcessor<E> where E : Environment
    {
        protected override void Process()
        {
            CompositeShapeConfiguration ast = null;
            SplineConfiguration conf = null;  //this becomes BondFill or BondFrame, etc
            var structs = new List<IShapeBuilderConfiguration>();
            ParsedElement element = this.Element;

            // The outline is created first but appended last, so it sits above every optional
            // layer.
            conf = new SplineConfiguration(RectanglePoints, true);

            if (Shadowed)
            {
                //First, the shadow rectangle, which appears behind it
                var shadowRectPoints = GetShadowRectangle(RectanglePoints, center, majorAxisEnd, minorAxisEnd);
                var shadowRegion = ConvertRectangleToRegion(shadowRectPoints);
                var rectRegion = ConvertRectangleToRegion(RectanglePoints);
                // Excluding the main rectangle leaves only the part of the shadow that lies
                // outside it, so the fill does not show through a transparent or unfilled
                // rectangle.
                shadowRegion.Exclude(rectRegion);
                var shadowArea =
                    new SplineConfiguration(CreateConfigurationFromRectangleRegion(shadowRegion));
                // The shadow uses a faded version of the element color, drawn as a solid fill.
                shadowArea.Color = translator.graphics.Color.FadeRGB(this.Color, 25);
                shadowArea.IsFill = true;
                structs.Add(shadowArea);
            }
            if (Faded)
            {
                //Second, the fading rectangle, which appears above the shadow rectangle, but below the rectangle.
                var shadowArea = new SplineConfiguration(RectanglePoints, true);
                shadowArea.Color = FadedColor;
                shadowArea.IsFill = true;
                structs.Add(shadowArea);
            }
            if (Shaded)
            {
                //Last, the shading which appears above the other 2 elements
                var shadowArea = new SplineConfiguration(RectanglePoints, true);
                shadowArea.Color = this.Color;
                shadowArea.IsShaded = true;
                // The gradient is keyed on the element id, and the layer is given the fixed id
                // "Rectangle".
                shadowArea.ConfigurationGradient = RadialGradient.GetOvalGradient(element.Id, this.Color);
                shadowArea.Id = "Rectangle";
                structs.Add(shadowArea);
            }

            // The outline is stroked with Width rather than lineWidth, and HashSpacing sets the
            // dash length when Dashed is set.
            conf.StrokeWidth = Width;
            conf.Color = Color;
            conf.IsDashed = Dashed;
            conf.DashLength = HashSpacing;
            conf.IsFill = Filled;
            structs.Add(conf);

            ast = new CompositeShapeConfiguration("Rectangle", structs);
            ast.ZOrder = zOrder;
            this.ResultingConfiguration = ast;
            return;
        }

        /** <summary>
         * Converts the rectangle defined by the parameter point list
         * into ast structures composed of generated line segments for the
         * rectangle.
         * </summary>
         */
        protected List<SegmentConfiguration> CreateConfigurationFromRectangleRegion(Region bondArea)
        {
            // The region is converted into a GraphicsPath so its outline can be read as a flat
            // array of points.
            var rtgp = new RegionToGraphicsPath(bondArea);
            GraphicsPath path = rtgp.GetGraphicsPath();

            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            PointF[] points = path.PathPoints;
            int count = path.PathPoints.Length;
            Point firstPoint = new Point(points[0].X, points[0].Y);

            bool first = true;
            if (path.PointCount > 0)
            {
                // Each iteration adds one segment ending at points[i]. For path points A, B, C the
                // result is A→A, A→B, B→C.
                for (int i = 0; i < count; ++i)
                {
                    if (first)
                    {
                        segments.Add(new SegmentConfiguration(firstPoint, new Point(points[i].X, points[i].Y)));
                        first = false;
                    }
                    else
                    {
                        Point lastPoint = new Point(points[i - 1].X, points[i - 1].Y);
                        segments.Add(new SegmentConfiguration(lastPoint, new Point(points[i].X, points[i].Y)));
                    }
                }
            }
            return segments;
        }

    }
}
