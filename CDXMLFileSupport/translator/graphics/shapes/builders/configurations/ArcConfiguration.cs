/*
 * Configuration for an elliptical arc. It extends the two points of a segment with the x and y
 * radii, the x axis rotation and two arc flags, and ArcBuilder copies all of them onto an Arc.
 */
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    public class ArcConfiguration:SegmentConfiguration
    {
       private double myXRadius;
        private double myYRadius;
        /// <summary>
        /// X axis rotation
        /// </summary>
        private double myAngle;
        private bool myIsLargeArc;
        private bool myIsSweepPositive;




        /// <summary>
        /// The base constructor first sets the segment builder id, and this line then replaces it
        /// with ARC_BUILDER_ID. For that reason it has to run after the base call.
        /// </summary>
        public ArcConfiguration(Point point1, Point point2, double xRadius, double yRadius, double angle, bool largeArc, bool sweepPositive):base(point1, point2){
            BuilderId = ARC_BUILDER_ID;
            myXRadius = xRadius;
            myYRadius = yRadius;
            myAngle = angle;
            myIsLargeArc = largeArc;
            myIsSweepPositive = sweepPositive;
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
        /// <summary>
        /// Overrides the inherited Angle property and stores the value in this class's own field.
        /// </summary>
        public override double Angle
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
