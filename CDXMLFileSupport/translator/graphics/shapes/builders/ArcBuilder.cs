/*
 * Turns an ArcConfiguration into an Arc by copying the end points, radii, rotation, arc flags,
 * stroke style and color. ZOrder, Id, stroke width and fill are not copied, so they keep Shape's
 * defaults.
 */
using translator.graphics.shapes;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders
{
    public class ArcBuilder : ShapeBuilder
    {

        public ArcBuilder(IShapeBuilderConfiguration configuration)
            : base(configuration)
        {

        }

        public override Shape Build()
        {
            // Throws InvalidCastException if this builder was given any other configuration type.
            ArcConfiguration localConfiguration = (ArcConfiguration)Configuration;
            Arc arc = new Arc();
            // The begin point must be assigned before the end point, because Segment inserts its
            // points by index.
            arc.BeginPoint = localConfiguration.BeginPoint;
            arc.EndPoint = localConfiguration.EndPoint;
            arc.Angle = localConfiguration.Angle;
            arc.XRadius = localConfiguration.XRadius;
            arc.YRadius = localConfiguration.YRadius;
            arc.IsLargeArc = localConfiguration.IsLargeArc;
            arc.IsSweepPositive = localConfiguration.IsSweepPositive;
            // When the style is null, the Arc keeps whatever stroke style it already has.
            if (localConfiguration.StrokeStyle != null)
            {
                arc.StrokeStyle = localConfiguration.StrokeStyle; 
            }
            arc.Color = localConfiguration.Color;
            return arc;
        }
    }
}
