/*
 * Describes a path as an ordered list of segment configurations, along with a closed flag,
 * shading, translation and scale values, line join and fill rule. It can be built from a list of
 * points joined pairwise or from prebuilt segments such as those of ArrowHeadConfiguration.
 */
using System.Collections.Generic;
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    public class SplineConfiguration : BuilderConfiguration, IShapeBuilderConfiguration
    {
        private bool myIsClosed;
        private bool myIsShaded;
        private bool myIsTranslate;
        private double myMoveX;
        private double myMoveY;
        private double myScale;
        private LineJoin myLineJoin;
        private List<SegmentConfiguration> mySegments = new List<SegmentConfiguration>();

        
        /// <summary>
        /// Defaults to the EvenOdd fill rule and the Miter line join.
        /// </summary>
        public SplineConfiguration(List<Point> points, bool closed)
            : this(points, closed, FillRule.EvenOdd, LineJoin.Miter) { }

        public SplineConfiguration(List<Point> points, bool closed, LineJoin lineJoin)
            : this(points, closed, FillRule.EvenOdd, lineJoin) { }

        public SplineConfiguration(List<Point> points, bool closed, FillRule fillRule, LineJoin lineJoin)
            : base("translator.graphics.shapes.builders.SplineBuilder")
        {
            FillRule = fillRule;
            LineJoin = lineJoin;
            myIsClosed = closed;
            // An empty list makes points[0] throw ArgumentOutOfRangeException. Because lastPoint
            // starts at the first point, the first segment runs from that point to itself: points
            // A, B, C give A→A, A→B, B→C, with no C→A segment added when the path is closed.
            Point lastPoint = points[0];
            foreach (Point point in points)
            {
                mySegments.Add(new SegmentConfiguration(lastPoint, point));
                lastPoint = point;
            }


        }

        /// <summary>
        /// This form defaults to the Bevel join and the EvenOdd fill rule, and IsClosed stays false
        /// until set. The segment references are copied into this configuration's own list.
        /// </summary>
        public SplineConfiguration(List<SegmentConfiguration> segments) :
            base("translator.graphics.shapes.builders.SplineBuilder")
        {
            FillRule = FillRule.EvenOdd;
            LineJoin = LineJoin.Bevel;
            mySegments.AddRange(segments);

        }

        public bool IsClosed
        {
            get { return myIsClosed; }
            set { myIsClosed = value; }
        }
        /// <summary>
        /// Overrides the inherited IsShaded and keeps the value in this class's own field.
        /// </summary>
        public override bool IsShaded
        {
            get { return myIsShaded; }
            set { myIsShaded = value; }
        }
        public double Scale
        {
            get { return myScale; }
            set { myScale = value; }
        }
        public double MoveX
        {
            get { return myMoveX; }
            set { myMoveX = value; }
        }
        public double MoveY
        {
            get { return myMoveY; }
            set { myMoveY = value; }
        }
        /// <summary>
        /// Returns the live list, so callers can append to or change the path.
        /// </summary>
        public List<SegmentConfiguration> Segments
        {
            get { return mySegments; }
        }
        public bool IsTranslate
        {
            get { return myIsTranslate; }
            set { myIsTranslate = value; }
        }
        public LineJoin LineJoin
        {
            get { return myLineJoin; }
            set { myLineJoin = value; }
        }
    }
}
