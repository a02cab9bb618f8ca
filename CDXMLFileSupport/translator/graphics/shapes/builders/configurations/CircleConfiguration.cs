/*
 * Configuration for a circle that holds a center and a radius. The base constructor receives the
 * CircleBuilder type name as the builder id, and CircleBuilder reads these values along with the
 * inherited style settings.
 */
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    public class CircleConfiguration : BuilderConfiguration, IShapeBuilderConfiguration
    {
        private Point myCenter;
        private double myRadius;

        public CircleConfiguration(Point center, double radius):base("translator.graphics.shapes.builders.CircleBuilder")
        {
            myCenter = center;
            myRadius = radius;
        }
        public Point Center
        {
            get { return myCenter; }
            set { myCenter = value; }
        }

        public double Radius
        {
            get { return myRadius; }
            set { myRadius = value; }
        }

    }
}
