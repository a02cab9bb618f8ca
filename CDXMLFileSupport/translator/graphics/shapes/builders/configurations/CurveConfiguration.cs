/*
 * Configurations for Bézier curve segments. The quadratic form adds one control point to a
 * segment's two end points, and the cubic form adds a second. Each constructor overwrites the
 * builder id after its base constructor has run.
 */
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    /// <summary>
    /// Represents the configurations for a quadratic curve.
    /// </summary>
    public class QuadraticCurveConfiguration : SegmentConfiguration, ICurveConfiguration
    {
        private Point myControlPoint1;

        /// <summary>
        /// The base constructor sets the segment builder id, and this line replaces it with the
        /// quadratic curve id.
        /// </summary>
        public QuadraticCurveConfiguration(Point point1, Point point2, Point controlPoint):base(point1, point2)
        {
            BuilderId = QUADRATIC_CURVE_BUILDER_ID;
            myControlPoint1 = controlPoint;
        }

        public Point ControlPoint
        {
            get { return myControlPoint1;}
            set { myControlPoint1 = value;}
        }
  
    }

    /// <summary>
    /// Represents the configurations for a cubic curve
    /// </summary>
    public class CubicCurveConfiguration : QuadraticCurveConfiguration, ICurveConfiguration
    {
        private Point myControlPoint2;

        /// <summary>
        /// The constructor chain sets the segment, then the quadratic, then the cubic builder id,
        /// so the cubic id is the one that remains. The inherited ControlPoint serves as the first
        /// control point.
        /// </summary>
        public CubicCurveConfiguration(Point point1, Point point2, Point controlPoint1, Point controlPoint2)
            : base(point1, point2, controlPoint1)
        {
            BuilderId = CUBIC_CURVE_BUILDER_ID;
            myControlPoint2 = controlPoint2;
        }

        public Point ControlPoint2
        {
           get { return myControlPoint2;}
           set { myControlPoint2 = value;}
        }
   
    }

}
