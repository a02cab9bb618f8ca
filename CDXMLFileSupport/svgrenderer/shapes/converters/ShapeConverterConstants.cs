/*
 * Holds the stroke width that converters write when a shape's width is 0.
 */
namespace svgrenderer.shapes.converters
{

    public abstract class ShapeConverterConstants
    {
        public static readonly double DEFAULT_STROKE_WIDTH = 0.0;
    }
}
