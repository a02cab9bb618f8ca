/*
 * Holds the parameters of an elliptical arc on top of Segment's begin and end points: two radii,
 * the x axis rotation, and the large-arc and sweep flags. Every value is a plain field that
 * ArcBuilder copies from an ArcConfiguration, and no geometry is computed here.
 */
namespace translator.graphics.shapes
{
    public class Arc : Segment
    {

        private double myXRadius;
        private double myYRadius;
        /// <summary>
        /// X axis rotation
        /// </summary>
        private double myAngle;
        /// <summary>
        /// The two flags are stored as given and are not checked against the radii or the end
        /// points.
        /// </summary>
        private bool myIsLargeArc;
        private bool myIsSweepPositive;

        /// <summary>
        /// Creates a new instance of Arc class.
        /// </summary>
        public Arc()
            : base()
        {

        }


        public double XRadius
        {
            get { return myXRadius; }
            set { myXRadius = value; }
        }
        public double YRadius
        {
            get { return myYRadius; }
            set { myYRadius = value; }
        }
        public double Angle
        {
            get { return myAngle; }
            set { myAngle = value; }
        }
        public bool IsLargeArc
        {
            get { return myIsLargeArc; }
            set { myIsLargeArc = value; }
        }
        public bool IsSweepPositive
        {
            get { return myIsSweepPositive; }
            set { myIsSweepPositive = value; }
        }
    }
}
