/*
 * Turns a hollow (double-edged) arrow element into one closed outline that goes into a composite
 * shape. Process reads the arrowhead flags and the spacing between the two edges. It then picks a
 * straight or a curved layout depending on whether the element has an AngularSize attribute. The
 * chosen builder fills the shared point fields, such as shaft edge ends, arrowhead base points and
 * arrowWidth, and appends segments in drawing order. GetArrowHead and CalculateArc emit the
 * pieces, and IsClosed joins the last point back to the first. Configure must run before Process,
 * because Process reads the element that Configure stores.
 */
namespace translator.processors.cdxml
{
    using System;
    using System.Collections.Generic;

    using translator;
    using translator.graphics.shapes.builders.configurations;
    using translator.utils;

    public class HollowArrowProcessor<E> : ArcProcessor<E> where E : translator.Environment
    {
        private const int ARROW_SCALE_FACTOR = 10;

        /// <summary>
        /// Element being translated, captured in Configure and cleared in Cleanup; Process
        /// dereferences it without a null check.
        /// </summary>
        private ParsedElement arrow;

        /// <summary>
        /// Full distance between the two outline edges; every edge point sits spacing / 2 from the
        /// centre line.
        /// </summary>
        private double spacing;

        /// <summary>
        /// Point where a shaft edge meets the arrowhead base. These are assigned only when the
        /// matching arrowhead flag is set, and Cleanup does not reset them.
        /// </summary>
        private Point startTopBegin = null;

        private Point startBottomBegin = null;

        private Point endTopBegin = null;

        private Point endBottomBegin = null;

        /// <summary>
        /// Distance from an arrowhead base point to its tip; GetArrowHead also uses it as the
        /// half-width of the arrowhead, and Process passes it to GetNoGoParts.
        /// </summary>
        private double arrowWidth = 0;

        /// <summary>
        /// Centre of the arrowhead base at the start (head) and end (tail) of the arrow.
        /// </summary>
        private Point headBasePoint;

        private Point tailBasePoint;

        /// <summary>
        /// Edge points level with arrowStart (Head) and arrowEnd (Tail), offset spacing / 2 to
        /// either side of the centre line.
        /// </summary>
        private Point topHead;

        private Point bottomHead;

        private Point topTail;

        private Point bottomTail;

        private bool arrowAtHead = false;

        private bool arrowAtTail = false;

        private double majorAxisAngle;

        private double minorAxisAngle;

        /// <summary>
        /// Joins lineType and fillType with an underscore. For example, lineType "Bold" with
        /// fillType "Solid" gives "Bold_Solid", a null lineType gives just the fill type, and both
        /// null give "". Process fills both fields from the element's attributes.
        /// </summary>
        protected override string TypeString
        {
            get
            {
                string typeString;
                if (lineType == null)
                {
                    typeString = "";
                }
                else
                {
                    typeString = lineType + "_";
                }

                if (fillType != null)
                {
                    typeString += fillType;
                }

                return typeString;
            }
        }

        public HollowArrowProcessor()
            : base()
        {
        }

        /// <summary>
        /// Resets only arrow, spacing and arrowWidth before handing on to the base cleanup; the
        /// point fields and flags keep their old values until the next Process overwrites them.
        /// </summary>
        protected override void Cleanup()
        {
            arrow = null;
            spacing = 0;
            arrowWidth = 0;
            base.Cleanup();
        }

        /// <summary>
        /// base.Configure runs first so that Element is set before it is stored in arrow.
        /// </summary>
        protected override void Configure()
        {
            base.Configure();
            arrow = Element;
        }

        protected override void Process()
        {
            IShapeBuilderConfiguration resultingConfiguration = null;
            SplineConfiguration innerConfiguration = null;
            List<IShapeBuilderConfiguration> resultingConfigurations = new List<IShapeBuilderConfiguration>();
            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();

            // Copied into a field so that the geometry helpers and GetArrowHead all read the same
            // edge spacing.
            spacing = this.shaftSpacing;

            arrowAtHead = arrow.HasAttribute("ArrowheadHead");
            arrowAtTail = arrow.HasAttribute("ArrowheadTail");

            // An AngularSize attribute marks a curved arrow, built along an ellipse; without it
            // the arrow is a straight bar between arrowStart and arrowEnd.
            if (arrow.HasAttribute("AngularSize"))
            {
                segments = ProcessCurvedHollowArrow(segments);
            }
            else
            {
                segments = ProcessStraightHollowArrow(segments);                
            }

            // Segments are already in drawing order, so one spline outlines the whole hollow
            // shape.
            innerConfiguration = new SplineConfiguration(segments);

            // Attribute values are kept only when present, so an absent attribute leaves the
            // earlier lineType or fillType in place.
            if (arrow.HasAttribute("LineType"))
            {
                lineType = arrow.GetAttribute("LineType");
            }

            if (arrow.HasAttribute("FillType"))
            {
                fillType = arrow.GetAttribute("FillType");
            }

            SetAttributesForDrawingElement();

            // Faded implies a fill, and it also replaces the fill colour with FadedColor; Filled
            // alone keeps the default fill colour.
            if (Faded || Filled)
            {
                innerConfiguration.IsFill = true;
                if (Faded)
                {
                    innerConfiguration.FillColor = FadedColor;
                }
            }
            if (Shaded)
            {
                innerConfiguration.IsShaded = true;
                innerConfiguration.ConfigurationGradient = translator.graphics.gradients.RadialGradient.GetOvalGradient(arrow.Id, Color);
            }

            innerConfiguration.Color = Color;
            // Closing the spline draws the one edge the builders leave out, from the last segment
            // end back to the first segment start.
            innerConfiguration.IsClosed = true;
            innerConfiguration.IsDashed = Dashed;
            innerConfiguration.DashLength = DashLength;
            innerConfiguration.LineJoin = LineJoin.Round;
            innerConfiguration.StrokeWidth = Width;
            resultingConfigurations.Add(innerConfiguration);

            // NoGo decorations are sized from arrowWidth, so they come out as 0-sized if no
            // arrowhead set it in the straight case.
            if (arrow.HasAttribute("NoGo"))
            {
                resultingConfigurations.AddRange(GetNoGoParts(arrow.GetAttribute("NoGo"), arrowWidth));
            }

            // The outline and any NoGo parts are wrapped together so they share one ZOrder.
            resultingConfiguration = new CompositeShapeConfiguration("Hollow", resultingConfigurations);
            ((CompositeShapeConfiguration)resultingConfiguration).ZOrder = ZOrder;

            ResultingConfiguration = resultingConfiguration;
        }

        /// <summary>
        /// Lays out a curved hollow arrow along the ellipse given by center, majorAxisEnd and
        /// minorAxisEnd. It computes the base points, edge points and trim angle, then hands them
        /// to one of four arc builders depending on which arrowheads exist.
        /// </summary>
        private List<SegmentConfiguration> ProcessCurvedHollowArrow(List<SegmentConfiguration> segments)
        {
            majorAxisAngle = GeometricOperations.Angle(center, majorAxisEnd);
            minorAxisAngle = GeometricOperations.Angle(center, minorAxisEnd);

            // CalculateBasePoint finds where each arrowhead base sits on the arc; the boolean
            // selects head (true) or tail (false).
            headBasePoint = CalculateBasePoint(arrowStart, arrowEnd, center, angularSize, arrowCenterSize, true);
            tailBasePoint = CalculateBasePoint(arrowStart, arrowEnd, center, angularSize, arrowCenterSize, false);

            double headAngle = GeometricOperations.Angle(arrowStart, headBasePoint);
            double tailAngle = GeometricOperations.Angle(arrowEnd, tailBasePoint);

            // Direction from each arc end toward the centre, so the edge points below straddle the
            // ellipse radially instead of perpendicular to a chord.
            double tailMajorAxisAngle = GeometricOperations.Angle(arrowEnd, center);
            double headMajorAxisAngle = GeometricOperations.Angle(arrowStart, center);

            // Twice the angle whose cosine GeometricOperations.Cosine gives for arrowStart,
            // arrowEnd and headBasePoint. It is in radians, and CalculateArc converts it to
            // degrees and takes it off the sweep so the edge arcs stop at the arrowhead base. It
            // is derived from the head base point even when only a tail arrowhead exists.
            double minusAngle = Math.Acos(GeometricOperations.Cosine(arrowStart, arrowEnd, headBasePoint)) * 2;

            topHead = GeometricOperations.Offset(arrowStart, headMajorAxisAngle, spacing / 2);
            bottomHead = GeometricOperations.Offset(arrowStart, headMajorAxisAngle, -spacing / 2);

            topTail = GeometricOperations.Offset(arrowEnd, tailMajorAxisAngle, spacing / 2);
            bottomTail = GeometricOperations.Offset(arrowEnd, tailMajorAxisAngle, -spacing / 2);

            // Set from the head base point whether or not a head arrowhead is drawn.
            arrowWidth = GeometricOperations.Distance(headBasePoint, arrowStart);

            if (arrow.HasAttribute("ArrowheadHead"))
            {
                // Edge points at the arrowhead base lie perpendicular to the base-to-tip
                // direction, so the shaft edges meet the arrowhead squarely.
                startTopBegin = GeometricOperations.Offset(headBasePoint, headAngle + Math.PI / 2, spacing / 2);
                startBottomBegin = GeometricOperations.Offset(headBasePoint, headAngle - Math.PI / 2, spacing / 2);
            }

            if (arrow.HasAttribute("ArrowheadTail"))
            {
                endTopBegin = GeometricOperations.Offset(tailBasePoint, tailAngle - Math.PI / 2, spacing / 2);
                endBottomBegin = GeometricOperations.Offset(tailBasePoint, tailAngle + Math.PI / 2, spacing / 2);
            }

            // The axis ends are pushed spacing / 2 inward and outward along their own axes, which
            // gives the inner and outer ellipses that the two outline edges follow.
            Point majorAxisEndIn = GeometricOperations.Offset(majorAxisEnd, majorAxisAngle, -spacing / 2);
            Point majorAxisEndOut = GeometricOperations.Offset(majorAxisEnd, majorAxisAngle, spacing / 2);
            Point minorAxisEndIn = GeometricOperations.Offset(minorAxisEnd, minorAxisAngle, -spacing / 2);
            Point minorAxisEndOut = GeometricOperations.Offset(minorAxisEnd, minorAxisAngle, spacing / 2);

            bool convex = true;
            // convex is passed as isHead, so the head-only case sends true and the tail-only case
            // sends false.
            if (arrowAtHead && arrowAtTail)
            {
                segments = ProcessCurvedArrowHeadAndTail(segments, majorAxisEndIn, majorAxisEndOut, minorAxisEndIn, minorAxisEndOut, minusAngle);
            }
            else if (arrowAtHead)
            {
                segments = ProcessCurvedArrowHeadOrTail(segments, majorAxisEndIn, majorAxisEndOut, minorAxisEndIn, minorAxisEndOut, minusAngle, convex);
            }
            else if (arrowAtTail)
            {
                segments = ProcessCurvedArrowHeadOrTail(segments, majorAxisEndIn, majorAxisEndOut, minorAxisEndIn, minorAxisEndOut, minusAngle, !convex);
            }
            else
            {
                segments = ProcessCurvedArrowWithoutArrowhead(segments, majorAxisEndIn, majorAxisEndOut, minorAxisEndIn, minorAxisEndOut);
            }

            return segments;
        }

        /// <summary>
        /// Lays out a straight hollow arrow. For example, with start (0,0), end (100,0) and spacing
        /// 4, the edge points sit 2 units either side of each end, and each arrowhead base point is
        /// moved LengthAndWidthProportion along the shaft from its tip.
        /// </summary>
        private List<SegmentConfiguration> ProcessStraightHollowArrow(List<SegmentConfiguration> segments)
        {
            double arrowAngle = GeometricOperations.Angle(arrowStart, arrowEnd);

            double LengthAndWidthProportion = 0.0;

            bool circular = false;
            // The same value serves as the arrowhead length and, through arrowWidth, as its
            // half-width.
            LengthAndWidthProportion = this.CalculateProportionalArrowHeadLengthAndWid(circular);

            headBasePoint = GeometricOperations.Offset(arrowStart, arrowAngle, LengthAndWidthProportion);
            tailBasePoint = GeometricOperations.Offset(arrowEnd, arrowAngle, -LengthAndWidthProportion);

            topHead = GeometricOperations.Offset(arrowStart, arrowAngle - Math.PI / 2, spacing / 2);
            bottomHead = GeometricOperations.Offset(arrowStart, arrowAngle + Math.PI / 2, spacing / 2);

            topTail = GeometricOperations.Offset(arrowEnd, arrowAngle - Math.PI / 2, spacing / 2);
            bottomTail = GeometricOperations.Offset(arrowEnd, arrowAngle + Math.PI / 2, spacing / 2);

            if (arrowAtHead)
            {
                // startTopBegin is built from bottomHead and startBottomBegin from topHead. This
                // pairing matches the inner points that GetArrowHead creates, so each shaft edge
                // ends exactly where the arrowhead outline begins.
                startTopBegin = GeometricOperations.Offset(bottomHead, arrowAngle, LengthAndWidthProportion);
                startBottomBegin = GeometricOperations.Offset(topHead, arrowAngle, LengthAndWidthProportion);
                arrowWidth = GeometricOperations.Distance(headBasePoint, arrowStart);
            }

            if (arrowAtTail)
            {
                endTopBegin = GeometricOperations.Offset(bottomTail, arrowAngle, -LengthAndWidthProportion);
                endBottomBegin = GeometricOperations.Offset(topTail, arrowAngle, -LengthAndWidthProportion);
                // When both arrowheads exist, this tail value overwrites the head value; in the
                // straight case both equal the LengthAndWidthProportion distance.
                arrowWidth = GeometricOperations.Distance(tailBasePoint, arrowEnd);
            }

            // Four cases: head only, tail only, both, or a plain bar with square ends.
            bool head = true;
            if (arrowAtHead && !arrowAtTail)
            {
                segments = ProcessStraightArrowHeadOrTail(segments, head);
            }
            else if (!arrowAtHead && arrowAtTail)
            {
                head = false;
                segments = ProcessStraightArrowHeadOrTail(segments, head);
            }
            else if (arrowAtHead && arrowAtTail)
            {
                segments = ProcessStraightArrowHeadAndTail(segments);
            }
            else
            {
                segments = ProcessStraightArrowWithoutArrowhead(segments);
            }

            return segments;
        }

        /// <summary>
        /// Builds the outline with both arrowheads: one edge arc, one arrowhead, the other edge
        /// arc, the other arrowhead. Each arc is trimmed by twice minusAngle because it loses
        /// length at both ends. The sign of angularSize picks the direction of travel and which
        /// ellipse, inner or outer, each edge follows.
        /// </summary>
        private List<SegmentConfiguration> ProcessCurvedArrowHeadAndTail(List<SegmentConfiguration> segments, Point majorAxisEndIn, Point majorAxisEndOut, Point minorAxisEndIn, Point minorAxisEndOut, double minusAngle)
        {
            //Extra angle to add between the big and small bits.
            double between = minusAngle * 2;

            segments.AddRange(CalculateArc(
                ((angularSize < 0) ? startTopBegin : endTopBegin),
                ((angularSize < 0) ? endTopBegin : startTopBegin),
                ((angularSize < 0) ? majorAxisEndOut : majorAxisEndIn),
                ((angularSize < 0) ? minorAxisEndOut : minorAxisEndIn),
                center,
                false,
                between));

            // The inverse flag follows the sign of angularSize, so each arrowhead is traversed in
            // the same direction as the arcs on either side of it.
            segments.AddRange(GetArrowHead(
                ((angularSize < 0) ? arrowEnd : arrowStart),
                ((angularSize < 0) ? tailBasePoint : headBasePoint),
                arrowWidth,
                ((angularSize >= 0))));

            segments.AddRange(CalculateArc(
                ((angularSize < 0) ? startBottomBegin : endBottomBegin),
                ((angularSize < 0) ? endBottomBegin : startBottomBegin),
                ((angularSize < 0) ? majorAxisEndIn : majorAxisEndOut),
                ((angularSize < 0) ? minorAxisEndIn : minorAxisEndOut),
                center,
                true,
                between));

            segments.AddRange(GetArrowHead(
                ((angularSize < 0) ? arrowStart : arrowEnd),
                ((angularSize < 0) ? headBasePoint : tailBasePoint),
                arrowWidth,
                ((angularSize >= 0))));

            return segments;
        }

        /// <summary>
        /// Builds an outline with one arrowhead: an edge arc into the arrowhead base, the
        /// arrowhead, then the other edge arc back to the plain end. The straight cap across the
        /// plain end is left to the closed spline.
        /// </summary>
        private List<SegmentConfiguration> ProcessCurvedArrowHeadOrTail(List<SegmentConfiguration> segments, Point majorAxisEndIn, Point majorAxisEndOut, Point minorAxisEndIn, Point minorAxisEndOut, double minusAngle, bool isHead)
        {
            // With a negative angularSize the first edge follows the outer ellipse; otherwise it
            // follows the inner one. The inverse flag flips with isHead so the arc runs toward the
            // arrowhead.
            if (angularSize < 0)
            {
                segments.AddRange(CalculateArc(
                    (isHead ? startTopBegin : bottomHead),
                    (isHead ? bottomTail : endTopBegin),
                    majorAxisEndOut,
                    minorAxisEndOut,
                    center,
                    isHead,
                    minusAngle));
            }
            else
            {
                segments.AddRange(CalculateArc(
                    (isHead ? topTail : endTopBegin),
                    (isHead ? startTopBegin : topHead),
                    majorAxisEndIn,
                    minorAxisEndIn,
                    center,
                    !isHead,
                    minusAngle));
            }

            // The arrowhead is drawn in inverse order for a head and in normal order for a tail,
            // so its inner points meet the begin points of the arcs before and after it.
            segments.AddRange(GetArrowHead(
                    (isHead ? arrowStart : arrowEnd),
                    (isHead ? headBasePoint : tailBasePoint),
                    arrowWidth,
                    isHead));

            // The second edge uses the other ellipse from the first one, so the two edges enclose
            // the shaft.
            if (angularSize < 0)
            {
                segments.AddRange(CalculateArc(
                    (isHead ? startBottomBegin : topHead),
                    (isHead ? topTail : endBottomBegin),
                    majorAxisEndIn,
                    minorAxisEndIn,
                    center,
                    !isHead,
                    minusAngle));
            }
            else
            {
                segments.AddRange(CalculateArc(
                    (isHead ? bottomTail : endBottomBegin),
                    (isHead ? startBottomBegin : bottomHead),
                    majorAxisEndOut,
                    minorAxisEndOut,
                    center,
                    isHead,
                    minusAngle));
            }

            return segments;
        }

        /// <summary>
        /// Outlines a curved bar without arrowheads: one edge arc, a straight cap across the start,
        /// then the other edge arc. The closed spline supplies the cap at the end.
        /// </summary>
        private List<SegmentConfiguration> ProcessCurvedArrowWithoutArrowhead(List<SegmentConfiguration> segments, Point majorAxisEndIn, Point majorAxisEndOut, Point minorAxisEndIn, Point minorAxisEndOut)
        {
            segments.AddRange(CalculateArc(
                (angularSize < 0) ? topHead : bottomTail,
                (angularSize < 0) ? topTail : bottomHead,
                (angularSize < 0) ? majorAxisEndIn : majorAxisEndOut,
                (angularSize < 0) ? minorAxisEndIn : minorAxisEndOut,
                center,
                (angularSize < 0)));

            // Cap across arrowStart, drawn in the direction that links the end of the first arc to
            // the start of the second.
            segments.Add(new SegmentConfiguration(
                (angularSize < 0) ? topHead : bottomHead,
                (angularSize < 0) ? bottomHead : topHead));

            segments.AddRange(CalculateArc(
                (angularSize < 0) ? bottomHead : topTail,
                (angularSize < 0) ? bottomTail : topHead,
                (angularSize < 0) ? majorAxisEndOut : majorAxisEndIn,
                (angularSize < 0) ? minorAxisEndOut : minorAxisEndIn,
                center,
                (angularSize >= 0)));
            
            return segments;
        }

        /// <summary>
        /// Straight arrow with one arrowhead. For a head it runs bottomTail to startTopBegin,
        /// around the arrowhead, then startBottomBegin to topTail. The closed spline adds the short
        /// cap from topTail back to bottomTail.
        /// </summary>
        private List<SegmentConfiguration> ProcessStraightArrowHeadOrTail(List<SegmentConfiguration> segments, bool isHead)
        {
            segments.Add(new SegmentConfiguration(
                (isHead ? bottomTail : bottomHead),
                (isHead ? startTopBegin : endTopBegin)));

            // With isHead true the arrowhead is traversed inverse, starting at its inner point
            // (10,2) in the earlier example, which equals startTopBegin.
            segments.AddRange(GetArrowHead(
                (isHead ? arrowStart : arrowEnd),
                (isHead ? headBasePoint : tailBasePoint),
                arrowWidth,
                isHead));

            segments.Add(new SegmentConfiguration(
                (isHead ? startBottomBegin : endBottomBegin),
                (isHead ? topTail : topHead)));

            return segments;
        }

        /// <summary>
        /// Straight arrow with both arrowheads: tail arrowhead, bottom shaft edge, head arrowhead,
        /// top shaft edge. Both arrowheads use inverse false, because the tip direction already
        /// reverses between the two ends.
        /// </summary>
        private List<SegmentConfiguration> ProcessStraightArrowHeadAndTail(List<SegmentConfiguration> segments)
        {
            segments.AddRange(GetArrowHead(
                    arrowEnd,
                    tailBasePoint,
                    arrowWidth,
                    false));

            // Runs from the tail arrowhead's last inner point to the head arrowhead's first inner
            // point, for example (90,-2) to (10,-2).
            segments.Add(new SegmentConfiguration(endBottomBegin, startBottomBegin));

            segments.AddRange(GetArrowHead(
                arrowStart,
                headBasePoint,
                arrowWidth,
                false));

            // Ends at endTopBegin, which is the tail arrowhead's first inner point, so the closed
            // spline adds no extra edge.
            segments.Add(new SegmentConfiguration(startTopBegin, endTopBegin));

            return segments;
        }

        /// <summary>
        /// Plain rectangle: the two long edges plus square caps at both ends, returning to the
        /// starting point.
        /// </summary>
        private List<SegmentConfiguration> ProcessStraightArrowWithoutArrowhead(List<SegmentConfiguration> segments)
        {
            segments.Add(new SegmentConfiguration(bottomTail, bottomHead));
            segments.Add(new SegmentConfiguration(bottomHead, topHead));
            segments.Add(new SegmentConfiguration(topHead, topTail));
            segments.Add(new SegmentConfiguration(topTail, bottomTail));

            return segments;
        }

        /// <summary>
        /// Outlines one arrowhead as four segments: inner base point, outer base corner, tip, other
        /// outer corner, other inner point. The inner points are spacing / 2 off the base line and
        /// the outer corners arrowWidth off it, on the perpendicular through basePoint.
        /// </summary>
        public List<SegmentConfiguration> GetArrowHead(Point head, Point basePoint, double arrowWidth, bool inverse)
        {
            List<SegmentConfiguration> resultantSegments = new List<SegmentConfiguration>();
            double arrowAngle = GeometricOperations.Angle(basePoint, head);
            double angle = 0.0;

            // The perpendicular is taken from the base-to-tip direction, so the top and bottom
            // sides swap when the tip points the other way.
            angle = arrowAngle + Math.PI / 2;
            Point topInner = GeometricOperations.Offset(basePoint, angle, spacing / 2);
            Point topOuter = GeometricOperations.Offset(basePoint, angle, arrowWidth);

            angle = arrowAngle - Math.PI / 2;
            Point bottomInner = GeometricOperations.Offset(basePoint, angle, spacing / 2);
            Point bottomOuter = GeometricOperations.Offset(basePoint, angle, arrowWidth);

            // inverse only reverses the traversal, bottom to top instead of top to bottom, so the
            // caller can join the arrowhead to its neighbouring segments.
            if (inverse)
            {
                resultantSegments.Add(new SegmentConfiguration(bottomInner, bottomOuter));
                resultantSegments.Add(new SegmentConfiguration(bottomOuter, head));
                resultantSegments.Add(new SegmentConfiguration(head, topOuter));
                resultantSegments.Add(new SegmentConfiguration(topOuter, topInner));
            }
            else
            {
                resultantSegments.Add(new SegmentConfiguration(topInner, topOuter));
                resultantSegments.Add(new SegmentConfiguration(topOuter, head));
                resultantSegments.Add(new SegmentConfiguration(head, bottomOuter));
                resultantSegments.Add(new SegmentConfiguration(bottomOuter, bottomInner));
            }

            return resultantSegments;
        }

        /// <summary>
        /// Untrimmed arc: the same as the main overload with minusAngle 0, so the sweep is the full
        /// angularSize.
        /// </summary>
        public List<SegmentConfiguration> CalculateArc(Point head, Point tail, Point majorAxisEnd, Point minorAxisEnd, Point center, bool inverse)
        {
            return CalculateArc(head, tail, majorAxisEnd, minorAxisEnd, center, inverse, 0);
        }

        /// <summary>
        /// Builds an edge arc. It uses cubic curves when the transformed axes are not at right
        /// angles, and a single elliptical arc when they are. The sweep is always the negated
        /// result of |angularSize| (degrees) minus minusAngle converted to degrees; for example,
        /// angularSize 90 and minusAngle 0 give dArc -90.
        /// </summary>
        public List<SegmentConfiguration> CalculateArc(Point head, Point tail, Point majorAxisEnd, Point minorAxisEnd, Point center, bool inverse, double minusAngle)
        {
            List<SegmentConfiguration> resultantSegments = new List<SegmentConfiguration>();

            double dArc = Math.Abs(angularSize) - GeometricOperations.RadiansToDegrees(minusAngle);
            dArc = -dArc;
            // Angle between the two axes in current coordinates, rounded to whole degrees; only
            // exactly ±90 takes the plain elliptical-arc path.
            double dTotal = GeometricOperations.Angle(new Line(center, majorAxisEnd)) - GeometricOperations.Angle(new Line(center, minorAxisEnd));
            int large = (int)Math.Round(GeometricOperations.RadiansToDegrees(dTotal));

            if (Math.Abs(large) != 90)
            {
                // For skewed axes, the start point and centre are mapped through matrix. Arc
                // points are generated there around a circle of radius dGroup, starting at the
                // head's angle plus 90, and mapped back with inverseMatrix. In this branch only
                // head and dArc fix the arc; tail is not read.
                Point group = matrix.Transform(head);
                Point groupCenter = matrix.Transform(center);
                double dGroup = GeometricOperations.Distance(groupCenter, group);
                double angleGroup = GeometricOperations.RadiansToDegrees(Math.Atan2((group.Y - groupCenter.Y), (group.X - groupCenter.X)));
                Point move = new Point(groupCenter.X + dGroup, groupCenter.Y);
                List<Point> restoredArc = CalculateTransformedArcPoints(groupCenter, move, angleGroup + 90, dArc);

                if (restoredArc.Count > 0)
                {
                    // Each point is overwritten in place, so restoredArc ends up holding points in
                    // the original coordinates.
                    foreach (Point restoredPoint in restoredArc)
                    {
                        Point restorePoint = inverseMatrix.Transform(restoredPoint);
                        restoredPoint.X = restorePoint.X;
                        restoredPoint.Y = restorePoint.Y;
                    }
                }

                CubicCurveConfiguration segment;
                if (!inverse)
                {
                    // Groups points as start, control, control, end, starting at index 1 and
                    // skipping the first and last points. With 9 points the curves are 1–4 and
                    // 4–7.
                    for (int i = 1; i + 3 < restoredArc.Count - 1; i += 3)
                    {
                        Point restore = restoredArc[i];
                        Point intermediate1 = restoredArc[i + 1];
                        Point intermediate2 = restoredArc[i + 2];
                        Point restore2 = restoredArc[i + 3];

                        segment = new CubicCurveConfiguration(restore, restore2, intermediate1, intermediate2);
                        resultantSegments.Add(segment);
                    }
                }
                else
                {
                    // The same curves in reverse: with 9 points, 7–4 and then 4–1, each with its
                    // controls swapped.
                    for (int i = restoredArc.Count - 2; i - 3 > 0; i -= 3)
                    {
                        Point restore = restoredArc[i];
                        Point intermediate1 = restoredArc[i - 1];
                        Point intermediate2 = restoredArc[i - 2];
                        Point restore2 = restoredArc[i - 3];

                        segment = new CubicCurveConfiguration(restore, restore2, intermediate1, intermediate2);
                        resultantSegments.Add(segment);
                    }
                }
            }
            else
            {
                // Overwrites the processor's shared xRadius and yRadius with the axis lengths of
                // the ellipse this edge follows.
                xRadius = GeometricOperations.Distance(center, majorAxisEnd);
                yRadius = GeometricOperations.Distance(center, minorAxisEnd);

                ArcConfiguration segment;
                if (!inverse)
                {
                    // The large-arc flag is set when |dArc| is at least 180. The last flag is dArc
                    // > 0, and inverse swaps the end points and uses dArc < 0, so the same arc is
                    // drawn the other way.
                    segment = new ArcConfiguration(
                        head,
                        tail,
                        xRadius,
                        yRadius,
                        0,
                        (Math.Abs(dArc) >= 180),
                        (dArc > 0));
                }
                else
                {
                    segment = new ArcConfiguration(
                        tail,
                        head,
                        xRadius,
                        yRadius,
                        0,
                        (Math.Abs(dArc) >= 180),
                        (dArc < 0));
                }

                resultantSegments.Add(segment);
            }

            return resultantSegments;
        }
    }
}
