/*
 * Describes a radial gradient by its center, radius and focus point, with color stops added
 * through the inherited AddStop. Two static factories build preset shaded gradients for a given
 * fill color, and both share the white stop color. The stop offsets passed by these factories run
 * from 0 to 100.
 */
using translator.utils;

namespace translator.graphics.gradients
{
    /// <summary>
    /// Represents a radial gradient.
    /// </summary>
    public class RadialGradient : Gradient
    {
        private static readonly Color theWhite = new Color(255, 255, 255);
        public static readonly string theDefaultShadedGradientId = "defaultShaded";

        private Point myCenter;
        private double myRadius;

        private Point myFocus;

        /// <summary>
        /// Builds a new radial gradient with given id.
        /// </summary>
        /// <param name="id"></param>
        public RadialGradient(string id, Point center, double radius, Point focus)
            : base(id)
        {
            myCenter = center;
            myRadius = radius;
            myFocus = focus;
        }

        /// <summary>
        /// Builds a five-stop gradient with center (0.5, 0.5), radius 0.6 and focus (0.33, 0.25).
        /// It stays white from 0 to 25, moves to a faded copy of the fill color at 80, and holds
        /// the plain fill color from 90 to 100.
        /// </summary>
        public static RadialGradient GetOvalGradient(string gradientId, Color fillColor)
        {
            Point center = new Point(0.5, 0.5);
            Point focus = new Point(0.33, 0.25);
            RadialGradient shadedGradient = new RadialGradient(gradientId, center, 0.6, focus);
            shadedGradient.AddStop(new GradientStop(0, theWhite));
            shadedGradient.AddStop(new GradientStop(25, theWhite));
            shadedGradient.AddStop(new GradientStop(80, Color.FadeRGB(fillColor, 75)));
            shadedGradient.AddStop(new GradientStop(90, fillColor));
            shadedGradient.AddStop(new GradientStop(100, fillColor));

            return shadedGradient;
        }

        /// <summary>
        /// Center and focus are the same point here, (0.15, 0.25), with a large radius of 1.75.
        /// There are only two stops: white at 10 and the fill color at 90.
        /// </summary>
        public static RadialGradient GetGraphicsGradient(string gradientId, Color fillColor)
        {
            Point center = new Point(0.15, 0.25);
            Point focus = new Point(0.15, 0.25);
            RadialGradient shadedGradient = new RadialGradient(gradientId, center, 1.75, focus);
            shadedGradient.AddStop(new GradientStop(10, theWhite));
            shadedGradient.AddStop(new GradientStop(90, fillColor));

            return shadedGradient;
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

        public Point Focus
        {
            get { return myFocus; }
            set { myFocus = value; }
        }
    }
}
