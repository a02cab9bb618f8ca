using translator.utils;
using translator.cddom;

namespace translator.graphics.shapes
{
    /// <summary>
    /// Represents a diagram element, that is a set of two points linked by straight line.
    /// </summary>
    public class Segment:Shape
    {
        private bool myMoveTo;

        /// <summary>
        /// Builds a new Segment instance.
        /// </summary>
        public Segment()
        { 
        }

        /// <summary>
        /// Begin and end live in the shape's point list at indexes 0 and 1, not in fields of this
        /// class.
        /// </summary>
        public Point BeginPoint
        {
            get { return GetPoint(0); }
            set { AddPoint(value, 0); }
        }

        public Point EndPoint
        {
            get { return GetPoint(1); }
            set { AddPoint(value, 1); }
        }

        /// <summary>
        /// Stored only; this class does not act on it.
        /// </summary>
        public bool MoveTo
        {
            get { return myMoveTo; }
            set { myMoveTo = value; }
        }
    }
}
