/*
 * Configuration for an ellipse: a center, separate x and y radii and a rotation angle, with the
 * EllipseBuilder type name given as the builder id. All values are stored exactly as passed.
 */
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    public class EllipseConfiguration : BuilderConfiguration, IShapeBuilderConfiguration
    {
        private Point myCenter;
        private double myRadiusX;
        private double myRadiusY;
        private double myRotationAngle;

        public EllipseConfiguration(Point center, double radiusX, double radiusY, double rotationAngle) : base("translator.graphics.shapes.builders.EllipseBuilder")
        {
            myCenter = center;
            myRadiusX = radiusX;
            myRadiusY = radiusY;
            myRotationAngle = rotationAngle;
        }

        public double RadiusX
        {
            get { return myRadiusX; }
            set { myRadiusX = value; }
        }
        public double RadiusY
        {
            get { return myRadiusY; }
            set { myRadiusY = value; }
        }

        public double RotationAngle
        {
            get { return myRotationAngle; }
            set { myRotationAngle = value; }
        }

        public Point Center
        {
            get { return myCenter; }
            set { myCenter = value; }
        }
    }
}
