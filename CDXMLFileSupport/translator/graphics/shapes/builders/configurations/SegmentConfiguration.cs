/*
 * Configuration for two end points and a move-to flag. The constructor sets the SegmentBuilder
 * builder id, which the curve and arc subclasses overwrite in their own constructors.
 */
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    /// <summary>
    /// Base class of all configurations that have by definition two points, that is, a segment.
    /// </summary>
    public class SegmentConfiguration : BuilderConfiguration, IShapeBuilderConfiguration
    {
        private Point myBeginPoint;
        private Point myEndPoint;
        private bool myIsMoveTo;

        /// <summary>
        /// The two-argument form defaults the move-to flag to false.
        /// </summary>
        public SegmentConfiguration(Point beginPoint, Point endPoint)
            : this(beginPoint, endPoint, false)
        {
        }


        /// <summary>
        /// All three values are stored as given, and no check is made that the two points differ.
        /// </summary>
        public SegmentConfiguration(Point beginPoint, Point endPoint, bool moveTo)
            : base("translator.graphics.shapes.builders.SegmentBuilder")
        {
            myBeginPoint = beginPoint;
            myEndPoint = endPoint;
            myIsMoveTo = moveTo;
        }

        public Point BeginPoint
        {
            get { return myBeginPoint; }
            set { myBeginPoint = value; }
        }

        public Point EndPoint
        {
            get { return myEndPoint; }
            set { myEndPoint = value; }
        }

        public bool IsMoveTo
        {
            get { return myIsMoveTo; }
            set { myIsMoveTo = value; }
        }


    }
}
