/*
 * Turns one parsed arc or arrow element into a shape-builder configuration: a single straight
 * segment, a single curved spline, or a two-part composite for equilibrium-style arrows. Configure
 * reads the geometry and arrow attributes into fields, dividing percentage-style values by
 * ARROW_SCALE_FACTOR, and Validate replaces axis ends with a negative coordinate. Process reads
 * those fields, so it relies on Configure having run first; it picks the curved or straight path
 * by whether AngularSize is present, and a one- or two-line arrow by whether ArrowShaftSpacing is
 * present. Curved paths build Bézier points in the space of GetMatrix, trim them under arrowheads
 * with an iterative base-point search, and map them back with GetInverseMatrix. Several steps
 * overwrite shared fields such as arrowStart, arrowEnd, shaftSpacing and directionAngle, and
 * Cleanup resets them for the next element.
 */
using System;
using System.Collections.Generic;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.processors.cdxml
{
    using System;
    using System.Collections.Generic;
    using translator.graphics.shapes.builders.configurations;
    using translator.utils;

    /// <summary>This processor handles chemdraw arc shapes.</summary>
    public class ArcProcessor<E> : OvalProcessor<E>
        where E : translator.Environment
    {

        #region Constants

        /// <summary>
        /// Precision argument handed to AlgebraicOperations.BezierFunction when GetMidPoint samples
        /// the middle spline segments.
        /// </summary>
        private const double SPLINE_POINTS_PRECISION = 0.001;
        /// <summary>
        /// Multiplier on arrowHeadWidth in GetNoGoParts: the no-go marks reach this many head
        /// widths from the midpoint along the arrow direction.
        /// </summary>
        private const int ARROW_NO_GO_SCALE_FACTOR = 2;
        /// <summary>
        /// Divisor for percentage-style attributes read in Configure, e.g. a HeadSize of 250
        /// becomes 2.5, which later code multiplies by LineWidth.
        /// </summary>
        private const int ARROW_SCALE_FACTOR = 100;
        /// <summary>
        /// Type name given to every two-line composite built for equilibrium and retrosynthetic
        /// arrows.
        /// </summary>
        private const string EQUILIBRIUM_ARROW_TYPE = "Equilibrium Arrow";
        /// <summary>
        /// Indexes into the four-point arrays returned by the straight equilibrium helpers:
        /// HEAD_LEFT and TAIL_LEFT are the two ends of the left line, HEAD_RIGHT and TAIL_RIGHT the
        /// two ends of the right line.
        /// </summary>
        private const int ARROW_HEAD_LEFT = 0;
        private const int ARROW_TAIL_LEFT = 1;
        private const int ARROW_HEAD_RIGHT = 2;
        private const int ARROW_TAIL_RIGHT = 3;
        /// <summary>
        /// Length of those four-point arrays; GetMidPoint also uses it as the point count of one
        /// cubic Bézier segment.
        /// </summary>
        private const int ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS = 4;
        /// <summary>
        /// Indexes into the two radial start points returned by
        /// CalculateEquilibriumArrowHeadPoints.
        /// </summary>
        private const int EQUILIBRIUM_ARROW_LEFT_HEAD = 0;
        private const int EQUILIBRIUM_ARROW_RIGHT_HEAD = 1;
        private const int EQUILIBRIUM_ARROW_HEAD_NUMBER_OF_POINTS = 2;
        /// <summary>
        /// Start-angle offset, in degrees, passed to CreateArcAsSpline when an arc should start
        /// exactly at its head point.
        /// </summary>
        private const int ANGLE_OFFSET_DEFAULT_VALUE = 0;
        /// <summary>
        /// Lower and upper bounds of the tolerance band in the base-point search: a distance
        /// between 99% and 101% of the desired head length ends the search.
        /// </summary>
        private const double APPARENT_DISTANCE_COMPARISON_PARAM_1 = .99;
        private const double APPARENT_DISTANCE_COMPARISON_PARAM_2 = 1.01;
        /// <summary>
        /// Angles in radians used by CreateArc to place default major and minor axis ends: the
        /// major one at angle 0, the minor one a quarter turn back.
        /// </summary>
        private const double MAJOR_AXIS_ANGLE_OFFSET = 0d;
        private const double MINOR_AXIS_ANGLE_OFFSET = -Math.PI / 2;
        /// <summary>
        /// Weight for averaging arrowStart and arrowEnd into a straight arrow's midpoint.
        /// </summary>
        private const double MID_POINT_SCALAR = 0.5d;
        /// <summary>
        /// Subtracted from arrowCenterSize before the head base angle is found, so the arc is cut
        /// back one line width less than the full arrowhead length.
        /// </summary>
        private const double ARC_EXTEND_SIZE = 1.0;

        #endregion

        #region Attributes

        /// <summary>
        /// arrowStart comes from Head3D, arrowCenter from Center3D, and arrowEnd from Tail3D or,
        /// when that is absent, from rotating arrowStart about arrowCenter; straight equilibrium
        /// processing later moves arrowStart and arrowEnd in place.
        /// </summary>
        protected Point arrowStart, arrowEnd, arrowCenter;
        /// <summary>
        /// angularSize is in degrees; arrowCenterSize is ArrowheadCenterSize over 100; shaftSpacing
        /// is ArrowShaftSpacing over 100 times LineWidth and is halved again during processing.
        /// </summary>
        protected double xRadius, yRadius, angularSize, arrowCenterSize, shaftSpacing;
        protected string arrowType, arrowHeadType;
        /// <summary>
        /// Both are attribute values divided by ARROW_SCALE_FACTOR, still to be multiplied by
        /// LineWidth where used.
        /// </summary>
        protected double arrowHeadSize, arrowHeadWidth;
        /// <summary>
        /// ArrowEquilibriumRatio over 100, e.g. 300 becomes 3; stays 0 when the attribute is
        /// missing.
        /// </summary>
        protected double arrowEquilibriumRatio = 0d;
        /// <summary>
        /// Signed offset that ProcessStraightUnbalancedEquilibriumArrow applied to the shortened
        /// line, kept for derived classes.
        /// </summary>
        private double displacedOffset;
        /// <summary>
        /// First and last points of the provisional shorter arc built for a curved unbalanced
        /// equilibrium arrow.
        /// </summary>
        private Point headStartDisplaced, headEndDisplaced;

        /// <summary>
        /// Set to true by the unbalanced straight equilibrium helper in its HalfLeft (ratio below
        /// 1) and HalfRight (ratio 1 or above) branches.
        /// </summary>
        protected bool equilibriumAtHead;
        /// <summary>
        /// Angle in radians that the straight helpers offset along: start to end, end to start, or
        /// start to center for curved arrows, depending on the branch that last set it.
        /// </summary>
        private double directionAngle = 0d;

        #endregion

        #region Properties

        /// <summary>
        /// Falls back to an empty string when no line type was parsed.
        /// </summary>
        protected override string TypeString
        {
            get { return lineType == null ? "" : lineType; }
        }

        /// <summary>
        /// Rotates arrowStart about arrowCenter by AngularSize degrees inside the GetMatrix space,
        /// then maps the result back with the inverse matrix. The matrix is built as
        /// translate-to-origin, rotate, translate-back, so the rotation pivots on the transformed
        /// center rather than on the coordinate origin.
        /// </summary>
        private Point TransformedTailPoint
        {
            get
            {
                Matrix2D mrx = new Matrix2D();
                // The negated transformed center moves the pivot to the origin before Rotate.
                Point center = GetMatrix().Transform(arrowCenter).ByScalar(-1);
                mrx.Translate(center.X, center.Y);
                mrx.Rotate(GeometricOperations.DegreesToRadians(AngularSize));
                center = GetMatrix().Transform(arrowCenter);
                mrx.Translate(center.X, center.Y);
                Point transformedArrow = GetMatrix().Transform(arrowStart);
                Point result = mrx.Transform(transformedArrow);
                // Only X and Y are written back, so the Z of the transformed start point is
                // carried through to the inverse transform.
                transformedArrow.X = result.X;
                transformedArrow.Y = result.Y;
                return GetInverseMatrix().Transform(transformedArrow);
            }
        }

        protected Point TailBase
        {
            get
            {
                return null;
            }
        }

        protected Point HeadBase
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Holds the value after any halving Process has done, which is what
        /// CalculateEquilibriumArrowHeadPoints reads.
        /// </summary>
        protected double ShaftSpacing
        {
            get{ return shaftSpacing; }
            set{ shaftSpacing = value; }
        }

        /// <summary>
        /// Sweep of the arc in degrees; its sign sets the turning direction used by the trimming
        /// and spline code.
        /// </summary>
        public double AngularSize
        {
            get{ return angularSize; }
            set{ angularSize = value; }
        }

        protected string ArrowType
        {
            get{ return arrowType; }
            set{ arrowType = value; }
        }

        /// <summary>
        /// These three expose values computed during Process to derived processors; they hold their
        /// defaults until the matching branch has run.
        /// </summary>
        protected double DisplacedOffset
        {
            get{ return displacedOffset; }
        }

        protected Point HeadStartDisplaced
        {
            get{ return headStartDisplaced; }
        }

        protected Point HeadEndDisplaced
        {
            get{ return headEndDisplaced; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets every per-element field so one processor instance can handle element after
        /// element without carrying over geometry, arrow settings or the halved shaft spacing; the
        /// base class state is reset last.
        /// </summary>
        protected override void Cleanup()
        {
            arrowStart = null;
            arrowEnd = null;
            arrowCenter = null;
            xRadius = 0;
            yRadius = 0;
            angularSize = 0;
            arrowCenterSize = 0;
            arrowHeadWidth = 0;
            shaftSpacing = 0;
            arrowType = "";
            arrowHeadType = "";
            arrowHeadSize = 0;
            displacedOffset = 0;
            headStartDisplaced = null;
            headEndDisplaced = null;
            equilibriumAtHead = false;
            arrowEquilibriumRatio = 0;
            directionAngle = 0;
            base.Cleanup();
        }

        /// <summary>
        /// Runs base.Configure first, then sets stroke style, then parses geometry and arrow
        /// attributes. Double.Parse uses the current culture and throws FormatException on
        /// malformed text, so any bad numeric attribute aborts configuration.
        /// </summary>
        protected override void Configure()
        {
            base.Configure();
            var arc = Element;
            // With a line type the drawing-element attributes apply and Bold picks BoldWidth;
            // without one the stroke falls back to a plain, solid, unfilled, unshadowed line of
            // LineWidth.
            if(lineType != null)
            {
                SetAttributesForDrawingElement();
                if(Bold)
                {
                    Width = BoldWidth;
                }
                else
                {
                    Width = LineWidth;
                }
            }
            else
            {
                Width = LineWidth;
                Dashed = false;
                Filled = false;
                Shadowed = false;
            }
            // AngularSize is read in degrees; later code converts it to radians where it needs
            // trigonometry.
            if(arc.HasAttribute("AngularSize"))
            {
                angularSize = Double.Parse(arc.GetAttribute("AngularSize"));
            }
            if(arc.HasAttribute("Head3D"))
            {
                // The element's head becomes arrowStart, so arcs are swept starting from the head.
                arrowStart = ParseCoords(arc.GetAttribute("Head3D"), arc);
            }
            if(arc.HasAttribute("Center3D"))
            {
                arrowCenter = ParseCoords(arc.GetAttribute("Center3D"), arc);
            }
            if(arc.HasAttribute("Tail3D"))
            {
                arrowEnd = ParseCoords(arc.GetAttribute("Tail3D"), arc);
            }
            else if(arrowStart != null || arrowCenter != null || angularSize != 0)
            {
                arrowEnd = CalculateArrowEnd(arrowStart, arrowCenter, angularSize);
            }
            if(arc.HasAttribute("ArrowheadCenterSize"))
            {
                // Percentage attributes below are divided by 100; e.g. ArrowheadCenterSize 250
                // gives 2.5.
                arrowCenterSize = Double.Parse(
                    arc.GetAttribute("ArrowheadCenterSize")) / ARROW_SCALE_FACTOR;
            }
            if(arc.HasAttribute("ArrowType"))
            {
                arrowType = arc.GetAttribute("ArrowType");
            }
            if(arc.HasAttribute("ArrowheadType"))
            {
                arrowHeadType = arc.GetAttribute("ArrowheadType");
            }
            if(arc.HasAttribute("ArrowShaftSpacing"))
            {
                // Scaled by LineWidth after dividing by 100, so 800 with LineWidth 1.5 gives 12.
                shaftSpacing = Double.Parse(arc.GetAttribute("ArrowShaftSpacing")) / ARROW_SCALE_FACTOR;
                shaftSpacing *= LineWidth;
            }
            if(arc.HasAttribute("HeadSize"))
            {
                arrowHeadSize = Double.Parse(arc.GetAttribute("HeadSize")) / ARROW_SCALE_FACTOR;
            }
            if(arc.HasAttribute("ArrowheadWidth"))
            {
                arrowHeadWidth = Double.Parse(
                    arc.GetAttribute("ArrowheadWidth")) / ARROW_SCALE_FACTOR;
            }
            // Only stored here; Process checks for the attribute itself, not for a nonzero ratio,
            // when choosing the unbalanced paths.
            if(arc.HasAttribute("ArrowEquilibriumRatio"))
            {
                arrowEquilibriumRatio = Double.Parse(arc.GetAttribute(
                    "ArrowEquilibriumRatio")) / ARROW_SCALE_FACTOR;
            }
        }

        /// <summary>
        /// A major axis end with negative X is rebuilt at the head-to-center distance from
        /// arrowCenter, a quarter turn back from the head-to-center angle; a minor axis end with
        /// negative Y is replaced by arrowStart. Null axis ends are left untouched.
        /// </summary>
        protected override void Validate()
        {
            if(majorAxisEnd != null && majorAxisEnd.X < 0)
            {
                var distanceBetweenStartAndCenter = GeometricOperations.Distance(arrowStart, arrowCenter);
                var headTailAngle = GeometricOperations.Angle(arrowStart, arrowCenter);
                majorAxisEnd = GeometricOperations.Offset(arrowCenter, headTailAngle -
                    Math.PI / 2, distanceBetweenStartAndCenter);
            }
            if(minorAxisEnd != null && minorAxisEnd.Y < 0)
            {
                minorAxisEnd = arrowStart;
            }
        }

        /// <summary>
        /// Four outcomes: two concentric arcs (AngularSize and ArrowShaftSpacing), one curved
        /// spline (AngularSize only), two parallel segments (ArrowShaftSpacing only) and one
        /// segment (neither). The chosen result is cast to BuilderConfiguration to receive Color
        /// and ZOrder, so each branch's result type has to derive from it, and it is published
        /// through ResultingConfiguration.
        /// </summary>
        protected override void Process()
        {
            IShapeBuilderConfiguration conf = null;
            ParsedElement arc = Element;
            double arrowHeadLength, startArrowAngle, arrowLength;
            // Only the presence of AngularSize matters: an AngularSize of 0 still takes the curved
            // branch.
            if(arc.HasAttribute("AngularSize"))
            {
                if(arc.HasAttribute("ArrowShaftSpacing"))
                {
                    conf = ProcessCurvedEquilibriumArrow(arc);
                }
                else
                {
                    conf = ProcessCurvedSimpleArc(arc);
                }
            }
            else
            {
                // Angle from arrowEnd toward arrowStart; the straight helpers pull head and tail
                // points along it by the head length.
                startArrowAngle = GeometricOperations.Angle(arrowEnd, arrowStart);
                // Default head length is arrowCenterSize times LineWidth, e.g. 2.5 for
                // ArrowheadCenterSize 250 and LineWidth 1; when HeadSize is present the clamped
                // proportional length minus 1 replaces it.
                arrowHeadLength = arrowCenterSize * LineWidth;
                arrowLength = GeometricOperations.Distance(arrowStart, arrowEnd);
                if(arc.HasAttribute("HeadSize"))
                {
                    arrowHeadLength = CalculateStraightArrowHeadLength();
                }
                if(arc.HasAttribute("ArrowShaftSpacing"))
                {
                    // Halving shifts each of the two lines half the spacing off the centerline, so
                    // they end up the full spacing apart; e.g. 8 from Configure becomes 4 per
                    // side. The field itself is changed, so a second Process without a new
                    // Configure would halve it again.
                    shaftSpacing /= 2;
                    directionAngle = GeometricOperations.Angle(arrowStart, arrowEnd);
                    // arrowheadHead is the inherited field, not arrowHeadType. HalfRight reverses
                    // directionAngle, which swaps the sides the left and right pairs move to
                    // below; a RetroSynthetic arrow also negates the spacing.
                    if(StringUtils.EqualsIgnoreCase(arrowheadHead, "HalfRight"))
                    {
                        directionAngle = GeometricOperations.Angle(arrowEnd, arrowStart);
                        if(StringUtils.EqualsIgnoreCase(arrowType, "RetroSynthetic"))
                        {
                            shaftSpacing = -shaftSpacing;
                        }
                    }
                    var displacedPoints = new Point[ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS];
                    // The ratio attribute takes precedence; otherwise arrowType decides, compared
                    // case-sensitively here, between the retrosynthetic and balanced layouts.
                    if(arc.HasAttribute("ArrowEquilibriumRatio"))
                    {
                        displacedPoints = ProcessStraightUnbalancedEquilibriumArrow(
                            arrowHeadLength,
                            startArrowAngle,
                            arrowLength);
                    }
                    else if(arrowType.Equals("RetroSynthetic"))
                    {
                        displacedPoints = ProcessStraightRetrosyntheticArrow(arc);
                    }
                    else
                    {
                        displacedPoints = ProcessStraightEquilibriumArrow(
                            arrowHeadLength, startArrowAngle, arrowLength);
                    }
                    // The left pair moves a quarter turn one way from directionAngle and the right
                    // pair a quarter turn the other way, each by the halved shaftSpacing, so the
                    // two lines straddle the original shaft.
                    var startSpacingAngle = directionAngle + (Math.PI / 2);
                    var leftStartPoint = GeometricOperations.Offset(
                        displacedPoints[ARROW_HEAD_LEFT], startSpacingAngle, shaftSpacing);
                    var leftEndPoint = GeometricOperations.Offset(
                        displacedPoints[ARROW_TAIL_LEFT], startSpacingAngle, shaftSpacing);
                    startSpacingAngle = directionAngle - (Math.PI / 2);
                    var rightStartPoint = GeometricOperations.Offset(displacedPoints[ARROW_HEAD_RIGHT],
                        startSpacingAngle, shaftSpacing);
                    var rightEndPoint = GeometricOperations.Offset(displacedPoints[ARROW_TAIL_RIGHT],
                        startSpacingAngle, shaftSpacing);
                    // The flag tells the helper which end to shorten under an arrowhead: the left
                    // line loses length at its head end, the right line at its tail end.
                    var isLeftConfiguration = true;
                    var leftConfiguration = GetStraightArrowWithShaftSpacingConfiguration(
                        arc, arrowHeadLength, startArrowAngle, leftStartPoint,
                        leftEndPoint, isLeftConfiguration);
                    isLeftConfiguration = false;
                    var rightConfiguration = GetStraightArrowWithShaftSpacingConfiguration(
                        arc, arrowHeadLength, startArrowAngle, rightStartPoint,
                        rightEndPoint, isLeftConfiguration);
                    var segments = new List<IShapeBuilderConfiguration>();
                    segments.Add(leftConfiguration);
                    segments.Add(rightConfiguration);
                    // Left and right segments are wrapped in one composite so color and z-order
                    // set below apply to the pair.
                    conf = new CompositeShapeConfiguration(EQUILIBRIUM_ARROW_TYPE, segments);
                }
                else
                {
                    conf = ProcessStraightSimpleArc(arc, arrowHeadLength, startArrowAngle);
                }
            }
            ((BuilderConfiguration)conf).Color = Color;
            ((BuilderConfiguration)conf).ZOrder = zOrder;
            // The result is handed on through this property rather than returned.
            ResultingConfiguration = conf;
        }

        /// <summary>
        /// Builds two concentric arcs from arrowStart pushed inward and outward by half the spacing
        /// along the start-to-center direction. The first arc is trimmed at its start for a head;
        /// without a ratio the second runs the same sweep trimmed at its end, giving heads at
        /// opposite ends. With a ratio the second arc is rebuilt shorter.
        /// </summary>
        private IShapeBuilderConfiguration ProcessCurvedEquilibriumArrow(
            ParsedElement arc)
        {
            // Overwrites the parsed ArrowType, so later readers see "Equilibrium" for every curved
            // shaft-spaced arc.
            ArrowType = "Equilibrium";
            shaftSpacing /= 2;
            directionAngle = GeometricOperations.Angle(arrowStart, arrowCenter);
            IShapeBuilderConfiguration result;
            Point[] headListOfPoints = CalculateEquilibriumArrowHeadPoints();
            bool isLeftHead = true;
            bool onlyStartBond = false;
            // Arguments true, false mean only the start of this arc is cut back for an arrowhead.
            List<SegmentConfiguration> leftHeadSegments
                = CreateArcAsSpline(headListOfPoints[EQUILIBRIUM_ARROW_LEFT_HEAD],
                arrowCenter, angularSize, ANGLE_OFFSET_DEFAULT_VALUE, isLeftHead, onlyStartBond);
            List<SegmentConfiguration> rightHeadSegments = null;
            isLeftHead = false;
            // Unbalanced case: a provisional untrimmed arc of angularSize divided by the ratio's
            // magnitude, started that same angle further on, gives the span of the short arc, e.g.
            // angularSize 120 with ratio 3 gives 40 degrees. A ratio of exactly 0 leaves the full
            // sweep.
            if(arc.HasAttribute("ArrowEquilibriumRatio"))
            {
                Point pointPerpendicularToHypotenuse = null;
                double mainHypotenuseAngle = angularSize;
                if(arrowEquilibriumRatio != 0d)
                {
                    mainHypotenuseAngle /= Math.Abs(arrowEquilibriumRatio);
                }
                rightHeadSegments = CreateArcAsSpline(headListOfPoints[EQUILIBRIUM_ARROW_RIGHT_HEAD],
                     arrowCenter, mainHypotenuseAngle, mainHypotenuseAngle, isLeftHead, onlyStartBond);
                // The provisional arc's first and last points bound the short arc and are kept in
                // the displaced fields.
                headStartDisplaced = new Point(rightHeadSegments[0].BeginPoint);
                headEndDisplaced = new Point(rightHeadSegments[rightHeadSegments.Count - 1].EndPoint);
                var offsetAngle = 0d;
                // The base point is searched from the displaced end that leads in the arc's
                // turning direction, using a head one line width shorter than ArrowheadCenterSize.
                // Math.Acos returns an unsigned angle, so the sign of offsetAngle is set per
                // branch, opposite to angularSize's sign.
                if(angularSize < 0)
                {
                    pointPerpendicularToHypotenuse = CalculateBasePoint(
                        headStartDisplaced, headEndDisplaced, arrowCenter, mainHypotenuseAngle,
                        arrowCenterSize - 1, false);
                    onlyStartBond = false;
                    isLeftHead = false;
                    offsetAngle = GeometricOperations.RadiansToDegrees(Math.Acos(
                        GeometricOperations.Cosine(pointPerpendicularToHypotenuse,
                            arrowCenter, headStartDisplaced)));
                }
                else
                {
                    pointPerpendicularToHypotenuse = CalculateBasePoint(
                        headEndDisplaced, headStartDisplaced, arrowCenter, mainHypotenuseAngle,
                        arrowCenterSize - 1, false);
                    offsetAngle = -GeometricOperations.RadiansToDegrees(Math.Acos(
                        GeometricOperations.Cosine(
                            pointPerpendicularToHypotenuse, arrowCenter, headEndDisplaced)));
                }
                // The final short arc starts at the base point and sweeps offsetAngle degrees with
                // no trimming at either end.
                rightHeadSegments = CreateArcAsSpline(
                    pointPerpendicularToHypotenuse, arrowCenter, offsetAngle, 
                    ANGLE_OFFSET_DEFAULT_VALUE, isLeftHead, onlyStartBond);
            }
            else
            {
                // Balanced case: same sweep as the left arc, trimmed only at its end.
                isLeftHead = false;
                onlyStartBond = true;
                rightHeadSegments = CreateArcAsSpline(
                    headListOfPoints[EQUILIBRIUM_ARROW_RIGHT_HEAD], arrowCenter, angularSize,
                    ANGLE_OFFSET_DEFAULT_VALUE, isLeftHead, onlyStartBond);
            }
            // Both arcs share stroke width, round caps and dash settings.
            SplineConfiguration leftSegmentConfiguration
                = GetCurvedEquilibriumArrowConfiguration(leftHeadSegments);
            SplineConfiguration rightSegmentConfiguration
                = GetCurvedEquilibriumArrowConfiguration(rightHeadSegments);
            var segments = new List<IShapeBuilderConfiguration>();
            segments.Add(leftSegmentConfiguration);
            segments.Add(rightSegmentConfiguration);
            result = new CompositeShapeConfiguration(EQUILIBRIUM_ARROW_TYPE, segments);
            return result;
        }

        /// <summary>
        /// Ends are trimmed only when ArrowheadType is not "Angle" (compared ignoring case); then
        /// an ArrowheadHead attribute trims the start and an ArrowheadTail attribute trims the end,
        /// whatever their values.
        /// </summary>
        private SplineConfiguration ProcessCurvedSimpleArc(ParsedElement arc)
        {
            SplineConfiguration result;
            bool isStartHead = false;
            bool isEndHead = false;
            if(!StringUtils.EqualsIgnoreCase(arrowHeadType, "Angle"))
            {
                isStartHead = arc.HasAttribute("ArrowheadHead");
                isEndHead = arc.HasAttribute("ArrowheadTail");
            }
            List<SegmentConfiguration> segments = CreateArcAsSpline(
                arrowStart, arrowCenter, angularSize, ANGLE_OFFSET_DEFAULT_VALUE, isStartHead,
                isEndHead);
            result = new SplineConfiguration(segments);
            result.StrokeWidth = Width;
            result.LineCap = LineCap.Round;
            result.IsDashed = Dashed;
            result.DashLength = HashSpacing;
            return result;
        }

        /// <summary>
        /// Shortens the segment by arrowHeadLength at each end that carries an arrowhead, leaving
        /// room for heads drawn elsewhere; e.g. a 10-long shaft with head length 2 and both heads
        /// becomes 6 long. "Angle" heads leave the full length.
        /// </summary>
        private SegmentConfiguration ProcessStraightSimpleArc(ParsedElement arc,
            double arrowHeadLength, double startArrowAngle)
        {
            SegmentConfiguration result;
            // Both offsets use the tail-to-head angle: a negative distance pulls the head point
            // back, a positive one pushes the tail point forward.
            var headArrowEnd = GeometricOperations.Offset(
                arrowStart, startArrowAngle, -arrowHeadLength);
            var tailArrowStart = GeometricOperations.Offset(arrowEnd, startArrowAngle, arrowHeadLength);
            var transformedHeadPoint = arrowStart;
            var transformedTailPoint = arrowEnd;
            if(!arc.GetAttribute("ArrowheadType").Equals("Angle"))
            {
                if(arc.HasAttribute("ArrowheadTail"))
                {
                    transformedTailPoint = tailArrowStart;
                }
                if(arc.HasAttribute("ArrowheadHead"))
                {
                    transformedHeadPoint = headArrowEnd;
                }
            }
            result = new SegmentConfiguration(transformedHeadPoint, transformedTailPoint);
            result.StrokeWidth = Width;
            result.IsDashed = Dashed;
            result.DashLength = HashSpacing;
            return result;
        }

        /// <summary>
        /// Moves the arrowStart and arrowEnd fields themselves inward by the halved spacing, so
        /// later readers such as GetMidPoint see the shortened shaft. Unless heads are "Angle", the
        /// left line runs from the moved start to the original end and the right line from the
        /// original start to the moved end, staggering the two lines.
        /// </summary>
        private Point[] ProcessStraightEquilibriumArrow(double arrowHeadLength,
            double startArrowAngle, double arrowLength)
        {
            var headsAndTails = new Point[ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS];
            var leftArrowHeadStart = arrowStart;
            var leftArrowHeadEnd = arrowStart;
            var rightArrowHeadStart = arrowEnd;
            var rightArrowHeadEnd = arrowEnd;
            arrowStart = GeometricOperations.Offset(
                arrowStart, startArrowAngle, shaftSpacing);
            arrowEnd = GeometricOperations.Offset(
                arrowEnd, startArrowAngle, -shaftSpacing);
            if(!arrowHeadType.Equals("Angle"))
            {
                leftArrowHeadStart = arrowStart;
                rightArrowHeadEnd = arrowEnd;
            }
            headsAndTails[ARROW_HEAD_LEFT] = leftArrowHeadStart;
            headsAndTails[ARROW_TAIL_LEFT] = rightArrowHeadStart;
            headsAndTails[ARROW_HEAD_RIGHT] = leftArrowHeadEnd;
            headsAndTails[ARROW_TAIL_RIGHT] = rightArrowHeadEnd;
            return headsAndTails;
        }

        /// <summary>
        /// Shortens one of the two lines according to the ratio. The base offset is half of shaft
        /// length minus head length: length 20 and head 2 give 9. A ratio below 1 scales it by 1
        /// minus the ratio; a ratio of 1 or above by 1 minus its reciprocal, so ratio 1 gives 0 and
        /// leaves both lines full length.
        /// </summary>
        private Point[] ProcessStraightUnbalancedEquilibriumArrow(double arrowHeadLength,
            double startArrowAngle, double arrowLength)
        {
            var headsAndTails = new Point[ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS];
            var originalLeftArrowHeadStart = arrowStart;
            var leftArrowHeadEnd = arrowStart;
            var originalRightArrowHeadStart = arrowEnd;
            var rightArrowHeadEnd = arrowEnd;
            var arrowHeadEnd = GeometricOperations.Offset(
                arrowStart, startArrowAngle, -arrowHeadLength);
            double offset = GeometricOperations.Distance(
                arrowStart, arrowEnd) / 2 - GeometricOperations.Distance(arrowStart, arrowHeadEnd) / 2;
            // Example: ratio 0.5 scales 9 to 4.5 and sets the far-end shortening to half the
            // length times 0.5, i.e. 5; HalfLeft applies both cuts to the left line, any other
            // value to the right line after reversing directionAngle.
            if(arrowEquilibriumRatio < 1)
            {
                double compensatedRatio = 1 - arrowEquilibriumRatio;
                offset *= compensatedRatio;
                double offsetProportionalOfRatio = (arrowLength / 2) * compensatedRatio;
                if(arrowheadHead.Equals("HalfLeft"))
                {
                    offset *= -1;
                    equilibriumAtHead = true;
                    originalLeftArrowHeadStart = GeometricOperations.Offset(
                        originalLeftArrowHeadStart, directionAngle, -offset);
                    originalRightArrowHeadStart = GeometricOperations.Offset(
                        originalRightArrowHeadStart, directionAngle, -offsetProportionalOfRatio);
                }
                else
                {
                    directionAngle = GeometricOperations.Angle(arrowEnd, arrowStart);
                    leftArrowHeadEnd = GeometricOperations.Offset(
                        originalLeftArrowHeadStart, directionAngle, -offsetProportionalOfRatio);
                    rightArrowHeadEnd = GeometricOperations.Offset(
                        originalRightArrowHeadStart, directionAngle, offset);
                }
            }
            else
            {
                // Example: ratio 3 gives 1 minus one third, so 9 becomes 6; a ratio of 0 or below
                // skips the scaling.
                if(arrowEquilibriumRatio > 0)
                {
                    double compensatedRatio = 1 - (1 / arrowEquilibriumRatio);
                    offset *= compensatedRatio;
                }
                // HalfRight cuts both ends of the left line by the offset after reversing
                // directionAngle; otherwise both ends of the right line are cut along the current
                // directionAngle.
                if(arrowheadHead.Equals("HalfRight"))
                {
                    directionAngle = GeometricOperations.Angle(arrowEnd, arrowStart);
                    offset *= -1;
                    equilibriumAtHead = true;
                    originalLeftArrowHeadStart = GeometricOperations.Offset(
                        originalLeftArrowHeadStart, directionAngle, offset);
                    originalRightArrowHeadStart = GeometricOperations.Offset(
                        originalRightArrowHeadStart, directionAngle, -offset);
                }
                else
                {
                    leftArrowHeadEnd = GeometricOperations.Offset(
                            originalLeftArrowHeadStart, directionAngle, offset);
                    rightArrowHeadEnd = GeometricOperations.Offset(
                            originalRightArrowHeadStart, directionAngle, -offset);
                }
            }
            headsAndTails[ARROW_HEAD_LEFT] = originalLeftArrowHeadStart;
            headsAndTails[ARROW_TAIL_LEFT] = originalRightArrowHeadStart;
            headsAndTails[ARROW_HEAD_RIGHT] = leftArrowHeadEnd;
            headsAndTails[ARROW_TAIL_RIGHT] = rightArrowHeadEnd;
            // Stores the final, possibly negated, offset for DisplacedOffset.
            displacedOffset = offset;
            return headsAndTails;
        }

        /// <summary>
        /// Pulls individual line ends inward by shaftSpacing along directionAngle. A "Full" head
        /// pulls in both start points, HalfLeft only the left line's start, HalfRight only the
        /// right line's start. At the tail "Full" pulls in both end points, HalfLeft only the right
        /// line's end, HalfRight only the left line's end, and any other value both.
        /// </summary>
        private Point[] ProcessStraightRetrosyntheticArrow(ParsedElement arc)
        {
            var headsAndTails = new Point[ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS];
            var leftArrowHeadStart = arrowStart;
            var leftArrowHeadEnd = arrowStart;
            var rightArrowHeadStart = arrowEnd;
            var rightArrowHeadEnd = arrowEnd;
            if(arc.HasAttribute("ArrowheadHead"))
            {
                if(StringUtils.EqualsIgnoreCase(
                    arc.GetAttribute("ArrowheadHead"), "Full"))
                {
                    leftArrowHeadStart = GeometricOperations.Offset(
                        leftArrowHeadStart, directionAngle, shaftSpacing);
                    leftArrowHeadEnd = GeometricOperations.Offset(
                        leftArrowHeadEnd, directionAngle, shaftSpacing);
                }
                else
                {
                    if(StringUtils.EqualsIgnoreCase(
                        arc.GetAttribute("ArrowheadHead"), "HalfLeft"))
                    {
                        leftArrowHeadStart = GeometricOperations.Offset(
                            leftArrowHeadStart, directionAngle, shaftSpacing);
                    }
                    if(StringUtils.EqualsIgnoreCase(
                        arc.GetAttribute("ArrowheadHead"), "HalfRight"))
                    {
                        leftArrowHeadEnd = GeometricOperations.Offset(
                            leftArrowHeadEnd, directionAngle, shaftSpacing);
                    }
                }
            }
            if(arc.HasAttribute("ArrowheadTail"))
            {
                if(StringUtils.EqualsIgnoreCase(
                    arc.GetAttribute("ArrowheadTail"), "Full"))
                {
                    rightArrowHeadStart = GeometricOperations.Offset(
                        rightArrowHeadStart, directionAngle, -shaftSpacing);
                    rightArrowHeadEnd = GeometricOperations.Offset(
                        rightArrowHeadEnd, directionAngle, -shaftSpacing);
                }
                else
                {
                    if(!StringUtils.EqualsIgnoreCase(
                        arc.GetAttribute("ArrowheadTail"), "HalfLeft"))
                    {
                        rightArrowHeadStart = GeometricOperations.Offset(
                            rightArrowHeadStart, directionAngle, -shaftSpacing);
                    }
                    if(!StringUtils.EqualsIgnoreCase(
                        arc.GetAttribute("ArrowheadTail"), "HalfRight"))
                    {
                        rightArrowHeadEnd = GeometricOperations.Offset(
                            rightArrowHeadEnd, directionAngle, -shaftSpacing);
                    }
                }
            }
            headsAndTails[ARROW_HEAD_LEFT] = leftArrowHeadStart;
            headsAndTails[ARROW_TAIL_LEFT] = rightArrowHeadStart;
            headsAndTails[ARROW_HEAD_RIGHT] = leftArrowHeadEnd;
            headsAndTails[ARROW_TAIL_RIGHT] = rightArrowHeadEnd;
            return headsAndTails;
        }

        /// <summary>
        /// Two points on the radial line through arrowStart, one shaftSpacing along directionAngle
        /// and one shaftSpacing against it; a positive angularSize puts the forward point at index
        /// 0, otherwise at index 1, so the arc pairing follows the turning direction.
        /// </summary>
        private Point[] CalculateEquilibriumArrowHeadPoints()
        {
            var listOfPoints = new Point[EQUILIBRIUM_ARROW_HEAD_NUMBER_OF_POINTS];
            listOfPoints[0] = GeometricOperations.Offset(arrowStart, directionAngle,
                angularSize > 0 ? ShaftSpacing : -ShaftSpacing);
            listOfPoints[1] = GeometricOperations.Offset(arrowStart, directionAngle,
                angularSize > 0 ? -ShaftSpacing : ShaftSpacing);
            return listOfPoints;
        }

        /// <summary>
        /// Shared styling for both arcs of a curved equilibrium arrow.
        /// </summary>
        private SplineConfiguration GetCurvedEquilibriumArrowConfiguration(
            List<SegmentConfiguration> segments)
        {
            var result = new SplineConfiguration(segments);
            result.StrokeWidth = Width;
            result.LineCap = LineCap.Round;
            result.IsDashed = Dashed;
            result.DashLength = HashSpacing;
            return result;
        }

        /// <summary>
        /// Example: arrowCenterSize 2.5, LineWidth 1, arrowHeadSize 3 and a 30-long arrow stay
        /// unclamped, giving 2.5 minus 1 = 1.5.
        /// </summary>
        private double CalculateStraightArrowHeadLength()
        {
            var arrowHeadLength = 0d;
            const bool getArrowWid = false;
            arrowHeadLength = CalculateProportionalArrowHeadLengthAndWid(getArrowWid);
            arrowHeadLength = arrowHeadLength - 1;
            return arrowHeadLength;
        }

        /// <summary>
        /// Caps the arrowhead at two thirds of the arrow length and scales the center size by the
        /// same factor. Example: LineWidth 2, head size 6 and center size 4 give 12 and 8; a 9-long
        /// arrow caps at 6, so the center size becomes 8 times 6/12 = 4. The flag returns 6 when
        /// true, 4 when false. A zero-length arrow skips the cap.
        /// </summary>
        protected double CalculateProportionalArrowHeadLengthAndWid(bool getArrowWid)
        {
            double arrowHeadResult = 0.0;
            double chemDrawArrowHeadLength = arrowCenterSize * LineWidth;
            double maxArrowHeadLength = Math.Abs(arrowHeadSize) * LineWidth;
            double arrowLength = GeometricOperations.Distance(arrowStart, arrowEnd);
            double arrowHeadMaxDefinedProportionality = (arrowLength * 2) / 3;
            if(arrowLength > 0 && maxArrowHeadLength > arrowHeadMaxDefinedProportionality)
            {
                chemDrawArrowHeadLength = chemDrawArrowHeadLength
                    * arrowHeadMaxDefinedProportionality / maxArrowHeadLength;
                maxArrowHeadLength = arrowHeadMaxDefinedProportionality;
            }
            if(getArrowWid)
            {
                arrowHeadResult = maxArrowHeadLength;
            }
            else
            {
                arrowHeadResult = chemDrawArrowHeadLength;
            }
            return arrowHeadResult;
        }

        /// <summary>
        /// Like ProcessStraightSimpleArc but for one line of a spaced pair, and only the
        /// ArrowheadHead attribute is consulted: the left line loses arrowHeadLength at its head
        /// end, the right line at its tail end.
        /// </summary>
        private SegmentConfiguration GetStraightArrowWithShaftSpacingConfiguration(
            ParsedElement arc, double arrowHeadLength, double startArrowAngle,
            Point headPoint, Point tailPoint, bool isLeftConfiguration)
        {
            SegmentConfiguration result;
            var headArrowEnd = GeometricOperations.Offset(
                headPoint, startArrowAngle, -arrowHeadLength);
            var tailArrowStart = GeometricOperations.Offset(
                tailPoint, startArrowAngle, arrowHeadLength);
            var transformedHeadPoint = headPoint;
            var transformedTailPoint = tailPoint;
            if(!arc.GetAttribute("ArrowheadType").Equals("Angle"))
                if(arc.HasAttribute("ArrowheadHead"))
                {
                    if(isLeftConfiguration)
                        transformedHeadPoint = headArrowEnd;
                    else
                        transformedTailPoint = tailArrowStart;
                }
            result = new SegmentConfiguration(transformedHeadPoint, transformedTailPoint);
            result.StrokeWidth = Width;
            result.IsDashed = Dashed;
            result.DashLength = HashSpacing;
            return result;
        }

        /// <summary>
        /// Finds the point on the arc where an arrowhead of centerSize line widths begins. The
        /// first guess treats the head as a chord of a circle of radius r: angle 2·atan2(s/2, √(r²
        /// − s²/4)), e.g. r 10, s 2 gives about 0.2 rad (11.5 degrees). It is capped at a third of
        /// the sweep and takes the sweep's sign; Math.Max keeps the square root real when the head
        /// is longer than the diameter.
        /// </summary>
        protected Point CalculateBasePoint(Point startPoint, Point endPoint, Point centerPoint,
            double angularSize, double centerSize, bool startHead)
        {
            var basePoint = new Point();
            double arrowLength = GeometricOperations.Distance(startPoint, centerPoint);
            double arrowHeadsize = centerSize * LineWidth;
            var arrowAngle = (Math.PI / 180) * angularSize / 3;
            double cathetusOfOppositeTriangle = Math.Sqrt(
                Math.Max(0, arrowLength * arrowLength - arrowHeadsize * arrowHeadsize / 4));
            var arrowHeadAngle = 2 * Math.Atan2(arrowHeadsize / 2, cathetusOfOppositeTriangle);
            if(arrowHeadAngle > Math.Abs(arrowAngle))
                arrowHeadAngle = Math.Abs(arrowAngle);
            if(arrowAngle < 0)
                arrowHeadAngle = -arrowHeadAngle;
            var arrowTransformedCenter = GetMatrix().Transform(centerPoint);
            var transformedArrowStart = GetMatrix().Transform(startPoint);
            // For a start head the search begins that far from the start; for an end head it
            // begins at the full sweep minus that angle and measures distance to endPoint.
            if(startHead)
            {
                basePoint = CalculateBasePoint(startPoint, angularSize, 
                    basePoint, arrowHeadsize, arrowAngle, arrowHeadAngle, 
                    arrowTransformedCenter, transformedArrowStart, startHead);
            }
            else
            {
                arrowHeadAngle = 2 * Math.Atan2(arrowHeadsize / 2, cathetusOfOppositeTriangle);
                if(arrowHeadAngle > Math.Abs(arrowAngle))
                    arrowHeadAngle = Math.Abs(arrowAngle);
                if(arrowAngle < 0)
                    arrowHeadAngle = -arrowHeadAngle;
                arrowHeadAngle = (angularSize * Math.PI / 180) - arrowHeadAngle;
                basePoint = CalculateBasePoint(endPoint, angularSize, basePoint,
                    arrowHeadsize, arrowAngle, arrowHeadAngle, 
                    arrowTransformedCenter, transformedArrowStart,
                    startHead);
            }
            return basePoint;
        }

        /// <summary>
        /// Rotates the transformed start about the transformed center, passed in as the arrowEnd
        /// parameter, maps the point back, and measures its distance to headPoint. The first pass
        /// picks a one-degree step direction from whether the distance is short or long; the loop
        /// stops inside the 99–101% band or when the angle leaves the 1-degree-to-cap window.
        /// </summary>
        private Point CalculateBasePoint(Point headPoint, double angularSize,
            Point basePoint, double desiredDistance, double maxArrowHeadAngle,
            double obtainedArrowHeadAngle, Point arrowEnd,
            Point arrowStart, bool isStartHead)
        {
            int rotationSign = 0;
            double distance = 0.0;
            double rotationAngle = obtainedArrowHeadAngle;
            do
            {
                // Standard 2D rotation of arrowStart about arrowEnd by rotationAngle radians,
                // keeping arrowStart's Z.
                basePoint.X = arrowEnd.X + Math.Cos(rotationAngle)
                    * (arrowStart.X - arrowEnd.X) - Math.Sin(
                    rotationAngle) * (arrowStart.Y - arrowEnd.Y);
                basePoint.Y = arrowEnd.Y + Math.Sin(rotationAngle)
                    * (arrowStart.X - arrowEnd.X) + Math.Cos(
                    rotationAngle) * (arrowStart.Y - arrowEnd.Y);
                basePoint.Z = arrowStart.Z;
                basePoint = GetInverseMatrix().Transform(basePoint);
                distance = GeometricOperations.Distance(basePoint, headPoint);
                if(rotationSign == 0)
                {
                    if(distance < APPARENT_DISTANCE_COMPARISON_PARAM_1 * desiredDistance)
                    {
                        rotationSign = angularSize > 0 ? 1 : -1;
                    }
                    else if(distance > APPARENT_DISTANCE_COMPARISON_PARAM_2 * desiredDistance)
                    {
                        rotationSign = angularSize > 0 ? -1 : 1;
                    }
                }
                // Keeps stepping only while the error still points the way rotationSign was chosen
                // for; e.g. desired 2, first distance 1.5 and positive angularSize step by plus
                // one degree each round until the distance reaches 1.98.
                if((distance < APPARENT_DISTANCE_COMPARISON_PARAM_1 * desiredDistance)
                    && ((angularSize > 0) == (rotationSign > 0))
                    || (distance > APPARENT_DISTANCE_COMPARISON_PARAM_2 * desiredDistance)
                    && ((angularSize > 0) != (rotationSign > 0)))
                {
                    if(isStartHead)
                    {
                        rotationAngle += (Math.PI / 180) * rotationSign;
                    }
                    else
                    {
                        rotationAngle -= (Math.PI / 180) * rotationSign;
                    }
                }
                else
                {
                    break;
                }
            } while(isStartHead
                ? Math.Abs(rotationAngle) > Math.PI / 180
                && Math.Abs(rotationAngle) < Math.Abs(maxArrowHeadAngle)
                : Math.Abs((angularSize * Math.PI / 180) - rotationAngle) > Math.PI / 180
                && Math.Abs((angularSize * Math.PI / 180) - rotationAngle)
                    < Math.Abs(maxArrowHeadAngle));
            return basePoint;
        }

        /// <summary>
        /// Computes the arc's points with CreateArc and hands them to BuildSegmentBeziers to form
        /// spline segments.
        /// </summary>
        private List<SegmentConfiguration> CreateArcAsSpline(Point headPoint, Point centerPoint,
            double angularSize, double startAngleOffset, bool start, bool end)
        {
            List<Point> result = CreateArc(headPoint, centerPoint, angularSize, 
                startAngleOffset, start, end);
            return BuildSegmentBeziers(result);
        }

        /// <summary>
        /// Produces Bézier points for an arc of angularSize degrees from headPoint about
        /// centerPoint, optionally trimmed at its start and end. Missing axis ends are filled in
        /// around the arrowCenter field at the head-to-center distance. Work is done in GetMatrix
        /// space and every point's X and Y are mapped back through the inverse matrix in place.
        /// </summary>
        protected List<Point> CreateArc(Point headPoint, Point centerPoint,
            double angularSize, double startAngleOffset, bool start, bool end)
        {
            if(!(Element).HasAttribute("MajorAxisEnd3D"))
            {
                majorAxisEnd = GeometricOperations.Offset(
                    this.arrowCenter, MAJOR_AXIS_ANGLE_OFFSET, GeometricOperations.Distance(
                    headPoint, centerPoint));
            }
            if(!(Element).HasAttribute("MinorAxisEnd3D"))
            {
                minorAxisEnd = GeometricOperations.Offset(
                    this.arrowCenter, MINOR_AXIS_ANGLE_OFFSET, GeometricOperations.Distance(
                    headPoint, centerPoint));
            }
            Point transformedArrowStart = GetMatrix().Transform(headPoint);
            Point transformedCenter = GetMatrix().Transform(centerPoint);
            double radius = GeometricOperations.Distance(transformedCenter, transformedArrowStart);
            double startAngle = GeometricOperations.RadiansToDegrees(
                Math.Atan2(transformedArrowStart.Y - transformedCenter.Y,
                transformedArrowStart.X - transformedCenter.X));
            var isStartHead = true;
            // End trimming runs first and shrinks angularSize; start trimming then uses the
            // already shrunk sweep. Example: start 0 and sweep 90 with the end base at 80 degrees
            // give a sweep of 80.
            if(end)
            {
                double endAngle = startAngle + angularSize;
                double arrowHeadEndAngle = CalculateTailOrHeadArrowAngle(
                    centerPoint, angularSize, isStartHead);
                angularSize = CalculateAngularSize(angularSize, endAngle,
                    arrowHeadEndAngle, isStartHead);
            }
            // Start trimming also moves the start angle onto the base point: a start base at 8
            // degrees turns a sweep of 80 into 72 starting at 8.
            if(start)
            {
                isStartHead = false;
                double arrowHeadStartAngle = CalculateTailOrHeadArrowAngle(
                    centerPoint, angularSize, isStartHead);
                angularSize = CalculateAngularSize(
                    angularSize, startAngle, arrowHeadStartAngle, isStartHead);
                startAngle = arrowHeadStartAngle;
            }
            startAngle += startAngleOffset;
            Point edgePoint = new Point(transformedCenter.X + radius, transformedCenter.Y);
            // This value is passed as the start-angle argument of CalculateTransformedArcPoints
            // and angularSize as its sweep, so the names swap at the call.
            double totalAngle = startAngle + 90;
            List<Point> result = CalculateTransformedArcPoints(
                transformedCenter, edgePoint, totalAngle, angularSize);
            if(result.Count > 0)
                foreach(Point p in result)
                {
                    var temp = GetInverseMatrix().Transform(p);
                    p.X = temp.X;
                    p.Y = temp.Y;
                }
            return result;
        }

        /// <summary>
        /// Removes the gap between the arc end and the head base angle from the sweep. The gap is
        /// wrapped into (-180, 180], so a boundary crossing counts as the short way round; e.g. end
        /// 350 and head 10 give 340, wrapped to -20, which lengthens the sweep by 20.
        /// </summary>
        private double CalculateAngularSize(double angularSize, double endAngle,
            double arrowAngle, bool isEnd)
        {
            var angularSizeOffset = 0d;
            if(isEnd)
            {
                angularSizeOffset = endAngle - arrowAngle;
            }
            else
            {
                angularSizeOffset = arrowAngle - endAngle;
            }
            while(angularSizeOffset <= -180)
            {
                angularSizeOffset += 360;
            }
            while(angularSizeOffset > 180)
            {
                angularSizeOffset -= 360;
            }
            angularSize -= angularSizeOffset;
            return angularSize;
        }

        /// <summary>
        /// Returns the head base point's angle, in degrees, about centerPoint. isEnd true searches
        /// for the end head, false for the start head, and the search always uses the arrowStart,
        /// arrowEnd and arrowCenter fields rather than the arc's own head point.
        /// </summary>
        private double CalculateTailOrHeadArrowAngle(Point centerPoint, double angularSize, bool isEnd)
        {
            bool startHead = true;
            if(isEnd)
            {
                startHead = false;
            }
            var newArrowCenterSize = arrowCenterSize - ARC_EXTEND_SIZE;
            var pointPerpendicularToHypotenuse = GetMatrix().Transform(
                CalculateBasePoint(arrowStart, arrowEnd, arrowCenter,
                angularSize, newArrowCenterSize, startHead));
            var arrowHeadAngle = GeometricOperations.RadiansToDegrees
                (Math.Atan2(pointPerpendicularToHypotenuse.Y - centerPoint.Y,
                pointPerpendicularToHypotenuse.X - centerPoint.X));
            return arrowHeadAngle;
        }

        /// <summary>
        /// Starts from a full oval of Bézier points, keeps 6 points for sweeps up to a quarter turn
        /// or 9 up to a half turn, keeps all up to three quarters, and adds three points beyond
        /// that. The last Bézier is reshaped to stop at the sweep, then all points are rotated
        /// about the center.
        /// </summary>
        protected List<Point> CalculateTransformedArcPoints(Point center,
            Point edge, double startAngle, double totalAngle)
        {
            const double arrowWidth = 1;
            var result = CalculateTransformedOvalPoints(center, edge, arrowWidth);
            // A negative sweep is flipped to positive; a positive one advances the start by the
            // sweep. E.g. start 100 and sweep 60 give 160, while sweep -60 gives 60 from 100, so
            // drawing always runs the same way.
            if(totalAngle < 0)
            {
                totalAngle = -totalAngle;
            }
            else
            {
                startAngle += totalAngle;
            }
            var totalAngleRadians = GeometricOperations.DegreesToRadians(totalAngle);
            // Wraps the sweep into at most one full turn; exactly 2π stays 2π.
            while(Math.Abs(totalAngleRadians) > 2 * Math.PI)
            {
                if(totalAngleRadians < 0)
                {
                    totalAngleRadians += 2 * Math.PI;
                }
                else
                {
                    totalAngleRadians -= 2 * Math.PI;
                }
            }
            int listPointsCount = 0;
            if(totalAngleRadians <= Math.PI / 2)
            {
                listPointsCount = 6;
                result = RemovePoints(result, listPointsCount);
            }
            else
            {
                if(totalAngleRadians <= Math.PI)
                {
                    listPointsCount = 9;
                    result = RemovePoints(result, listPointsCount);
                }
                else
                {
                    if(totalAngleRadians > 3 * Math.PI / 2)
                    {
                        for(int j = 0; j < 3; j++)
                        {
                            result.Add(new Point());
                        }
                    }
                }
            }
            result = CalculateParametricEquationDescribingBezierCurve(
                center, edge, result, totalAngleRadians);
            // Rotation by 90 plus startAngle about the center; CreateArc already passes its start
            // angle plus 90, so the turn totals the arc's start plus 180 degrees, plus the sweep
            // when it was positive.
            var rotatedTransformMatrix = new Matrix2D();
            rotatedTransformMatrix.Translate(-center.X, -center.Y);
            rotatedTransformMatrix.Rotate(GeometricOperations.DegreesToRadians(90 + startAngle));
            rotatedTransformMatrix.Translate(center.X, center.Y);
            float[] matrix = new float[6] { 1, 0, 0, 1, 0, 0 };
            matrix = rotatedTransformMatrix.MatrixValues;
            if(result.Count > 0)
                foreach(Point p in result)
                {
                    var x = p.X;
                    var y = p.Y;
                    // Applies the matrix values in [m11, m12, m21, m22, dx, dy] order to move each
                    // point in place.
                    p.X = x * matrix[0] + y * matrix[2] + matrix[4];
                    p.Y = x * matrix[1] + y * matrix[3] + matrix[5];
                }
            return result;
        }

        /// <summary>
        /// Reshapes the list's last five points in place so the final cubic stops at
        /// totalAngleRadians on the circle. The angle inside the last quadrant, e.g. 20 degrees for
        /// a 200-degree sweep, sets the control-handle length via requiredDistance; the first
        /// handle runs tangent from startPoint and the end point sits on the circle with handles
        /// tangent on both sides.
        /// </summary>
        private List<Point> CalculateParametricEquationDescribingBezierCurve(Point center,
            Point edge, List<Point> result, double totalAngleRadians)
        {
            const double tangentQuadrant = (Math.PI / 2);
            Point startPoint = result[result.Count - 5];
            Point control1 = result[result.Count - 4];
            Point control2 = result[result.Count - 3];
            Point middleLimit = result[result.Count - 2];
            Point endPoint = result[result.Count - 1];
            double validAngle = totalAngleRadians;
            // Reduces the angle into (0, π/2]; an exact quarter turn stays π/2.
            while(validAngle > tangentQuadrant)
            {
                validAngle -= tangentQuadrant;
            }
            Point directionOne = new Point(Math.Cos(validAngle), Math.Sin(validAngle));
            Point directionTwo = new Point(Math.Cos(validAngle / 2), Math.Sin(validAngle / 2));
            Point directionThree = new Point(Math.Cos(validAngle / 4), Math.Sin(validAngle / 4));
            Point start = new Point(1, 0);
            double formula5y0 = 14 * start.Y - 2 * directionOne.Y + 20
                * directionTwo.Y - 32 * directionThree.Y;
            double formulaThreeY1 = (4 * directionOne.Y + 4 * start.Y - 8
                * directionTwo.Y - 2 * formula5y0) / 3;
            double formulaOneY2 = directionOne.Y - start.Y - formulaThreeY1 - formula5y0;
            var radius = GeometricOperations.Distance(center, edge);
            var requiredDistance = Math.Abs((formulaOneY2 / 3) * radius);
            var controlPoint1Angle = Math.Atan2(
                    startPoint.Y - center.Y, startPoint.X - center.X) - (Math.PI / 2);
            control1.X = startPoint.X
                + Math.Cos(controlPoint1Angle) * requiredDistance;
            control1.Y = startPoint.Y
                + Math.Sin(controlPoint1Angle) * requiredDistance;
            // End point on the circle at the full sweep; the x term is negated, consistent with
            // the oval's orientation before rotation.
            middleLimit.X = center.X - Math.Cos(totalAngleRadians) * radius;
            middleLimit.Y = center.Y + Math.Sin(totalAngleRadians) * radius;
            controlPoint1Angle = totalAngleRadians - (Math.PI / 2);
            control2.X = middleLimit.X
                - Math.Cos(controlPoint1Angle) * requiredDistance;
            control2.Y = middleLimit.Y + Math.Sin(controlPoint1Angle) * requiredDistance;
            endPoint.X = middleLimit.X
                + Math.Cos(controlPoint1Angle) * requiredDistance;
            endPoint.Y = middleLimit.Y
                - Math.Sin(controlPoint1Angle) * requiredDistance;
            return result;
        }

        /// <summary>
        /// Keeps the first start points and drops the rest in place; RemoveRange throws
        /// ArgumentOutOfRangeException when the list holds fewer than start points.
        /// </summary>
        private List<Point> RemovePoints(List<Point> result, int start)
        {
            int end = result.Count - start;
            result.RemoveRange(start, end);
            return result;
        }

        /// <summary>
        /// For straight arrows, returns the average of arrowStart and arrowEnd. For arcs, rotates
        /// arrowStart by half the sweep about the center to get the ideal midpoint, samples the
        /// Bézier segments around the middle of splinePoints, and walks outward from the middle
        /// sample toward whichever neighbor is nearer that midpoint.
        /// </summary>
        protected Point GetMidPoint(bool isArc, List<Point> splinePoints)
        {
            Point result = null;
            if(!isArc)
            {
                result = this.arrowStart.Add(this.arrowEnd).ByScalar(MID_POINT_SCALAR);
            }
            else
            {
                var translationMatrix = new Matrix2D();
                var center = GetMatrix().Transform(arrowCenter);
                translationMatrix.Translate(-center.X, -center.Y);
                translationMatrix.Rotate(GeometricOperations.DegreesToRadians(angularSize / 2));
                translationMatrix.Translate(center.X, center.Y);
                Point transformedArrowStart = matrix.Transform(arrowStart);
                Point transformedHeadStart = translationMatrix.Transform(transformedArrowStart);
                transformedArrowStart.X = transformedHeadStart.X;
                transformedArrowStart.Y = transformedHeadStart.Y;
                Point inversedTransformedArrowStart = GetInverseMatrix().Transform(
                    transformedArrowStart);
                // Segment starts fall every 3 points. An even count means the middle index is a
                // segment boundary, so the segments starting there and 3 before are sampled: 13
                // points give 4 segments, ranges 6–9 and 3–6. An odd count samples the segment
                // holding the middle: 10 points give range 3–6.
                int numberOfSplineSegments = (splinePoints.Count - 1) / 3;
                int subScriptToEvaluateBezier = splinePoints.Count / 2;
                List<Point> explicitBezierPoints;
                if(!AlgebraicOperations.IsOdd(numberOfSplineSegments))
                {
                    explicitBezierPoints = AlgebraicOperations.BezierFunction(
                        SPLINE_POINTS_PRECISION, splinePoints.GetRange(subScriptToEvaluateBezier, 
                        ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS));
                    explicitBezierPoints.InsertRange(0, AlgebraicOperations.BezierFunction(
                        SPLINE_POINTS_PRECISION, splinePoints.GetRange(
                        subScriptToEvaluateBezier - ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS + 1,
                        ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS)));
                }
                else
                {
                    explicitBezierPoints = AlgebraicOperations.BezierFunction(
                        SPLINE_POINTS_PRECISION, splinePoints.GetRange(
                        subScriptToEvaluateBezier - 2, ARROW_HEADS_AND_TAILS_NUMBER_OF_POINTS));
                }
                int middlePointOffset = explicitBezierPoints.Count / 2;
                int pointOffset = 0;
                double minimalDistance = -1;
                int sign = 0;
                // The bounds keep the probed index inside the sample list; the returned sample is
                // the one the loop stopped on.
                for(; middlePointOffset + sign * pointOffset > 0 && middlePointOffset + sign
                    * pointOffset < explicitBezierPoints.Count; pointOffset++)
                {
                    if(sign == 0)
                    {
                        if(minimalDistance == -1)
                        {
                            minimalDistance = GeometricOperations.Distance(
                                explicitBezierPoints[middlePointOffset],
                                inversedTransformedArrowStart);
                        }
                        else
                        {
                            double positive = GeometricOperations.Distance(
                                explicitBezierPoints[middlePointOffset + pointOffset],
                                inversedTransformedArrowStart);
                            double negative = GeometricOperations.Distance(
                                explicitBezierPoints[middlePointOffset - pointOffset],
                                inversedTransformedArrowStart);
                            // When both neighbors are farther than the middle sample, sign stays 0
                            // and the middle sample is returned.
                            if(positive > minimalDistance
                                && negative > minimalDistance)
                            {
                                break;
                            }
                            if(positive < negative)
                            {
                                minimalDistance = positive;
                                sign = 1;
                            }
                            else
                            {
                                minimalDistance = negative;
                                sign = -1;
                            }
                        }
                    }
                    else
                    {
                        double distance = GeometricOperations.Distance(
                            explicitBezierPoints[middlePointOffset + sign
                            * pointOffset], inversedTransformedArrowStart);
                        // Stops once the distance starts growing along the chosen direction.
                        if(distance > minimalDistance)
                        {
                            break;
                        }
                        minimalDistance = distance;
                    }
                }
                result = new Point(explicitBezierPoints[middlePointOffset + sign * pointOffset]);
            }
            return result;
        }

        /// <summary>
        /// Builds no-go marks centered on the arrow's midpoint. The start-minus-end vector is
        /// scaled to twice arrowHeadWidth and turned a quarter for its cross vector. "Cross" and
        /// "Hash" (ignoring case) each produce two segments; any other value returns an empty list.
        /// CreateArc runs even for straight arrows, though GetMidPoint ignores its points then.
        /// </summary>
        protected List<IShapeBuilderConfiguration> GetNoGoParts(
            string arrowNoGo, double arrowHeadWidth)
        {
            var nogoParts = new List<IShapeBuilderConfiguration>();
            bool isArc = (Element).HasAttribute("AngularSize");
            bool isStartHead = (Element).HasAttribute("ArrowheadHead"); 
            bool isEndHead = (Element).HasAttribute("ArrowheadTail");
            Point midPoint = GetMidPoint(isArc, CreateArc(
                arrowStart, arrowCenter, angularSize, ANGLE_OFFSET_DEFAULT_VALUE, 
                isStartHead, isEndHead));
            double deltaX = arrowStart.X - arrowEnd.X;
            double deltaY = arrowStart.Y - arrowEnd.Y;
            double len = GeometricOperations.Distance(deltaX, deltaY);
            // A zero-length arrow leaves both deltas at zero, so the marks collapse to the
            // midpoint. Example: start (10,0), end (0,0), width 3: factor 0.6 gives (6,0) and
            // cross (0,6).
            if(len > 0)
            {
                var proportionLimits = ARROW_NO_GO_SCALE_FACTOR * arrowHeadWidth / len;
                deltaX *= proportionLimits;
                deltaY *= proportionLimits;
            }
            var deltaXCross = -deltaY;
            var deltaYCross = deltaX;
            var configuration = new SegmentConfiguration(new Point(), new Point());
            if(StringUtils.EqualsIgnoreCase(arrowNoGo, "Cross"))
            {
                configuration = GetNoGoCrossArrowConfiguration(
                    nogoParts, midPoint, deltaX, deltaY, deltaXCross, deltaYCross);
                nogoParts.Add(configuration);
            }
            else if(StringUtils.EqualsIgnoreCase(arrowNoGo, "Hash"))
            {
                configuration = GetNoGoHashArrowConfiguration(
                    nogoParts, midPoint, deltaX, deltaY, deltaXCross, deltaYCross);
                nogoParts.Add(configuration);
            }
            return nogoParts;
        }

        /// <summary>
        /// Two diagonals through the midpoint: with deltas (6,0) and (0,6), one runs from (+6,+6)
        /// to (−6,−6) and the other from (−6,+6) to (+6,−6) relative to it. The first is added to
        /// nogoParts here; the caller adds the returned second.
        /// </summary>
        private SegmentConfiguration GetNoGoCrossArrowConfiguration(
            List<IShapeBuilderConfiguration> nogoParts, Point midPoint, double arcDeltaX, 
            double arcDeltaY, double crossDeltaX, double crossDeltaY)
        {
            var noGoCrossMainEnd = new Point(midPoint.X + arcDeltaX + crossDeltaX, 
                midPoint.Y + arcDeltaY + crossDeltaY);
            var noGoCrossMainStart = new Point(midPoint.X - arcDeltaX - crossDeltaX, 
                midPoint.Y - arcDeltaY - crossDeltaY);
            var cross1 = new SegmentConfiguration(noGoCrossMainEnd, noGoCrossMainStart);
            cross1.StrokeWidth = Width;
            cross1.Color = color;
            nogoParts.Add(cross1);
            var noGoCrossSecondEnd = new Point(midPoint.X - arcDeltaX + crossDeltaX, 
                midPoint.Y - arcDeltaY + crossDeltaY);
            var noGoCrossSecondStart = new Point(midPoint.X + arcDeltaX - crossDeltaX, 
                midPoint.Y + arcDeltaY - crossDeltaY);
            var cross2 = new SegmentConfiguration(noGoCrossSecondEnd, noGoCrossSecondStart);
            cross2.StrokeWidth = Width;
            cross2.Color = color;
            return cross2;
        }

        /// <summary>
        /// Two parallel slanted strokes on either side of the midpoint: with deltas (6,0) and
        /// (0,6), one from (+6,−6) to (0,+6) and one from (0,−6) to (−6,+6). The first is added
        /// here, the second returned.
        /// </summary>
        private SegmentConfiguration GetNoGoHashArrowConfiguration(
            List<IShapeBuilderConfiguration> nogoParts, Point midPoint, double arcDeltaX, 
            double arcDeltaY, double crossDeltaX, double crossDeltaY)
        {
            var noGoHashBisectorEnd = new Point(midPoint.X + arcDeltaX - crossDeltaX, 
                midPoint.Y + arcDeltaY - crossDeltaY);
            var noGoHashBisectorStart = new Point(midPoint.X + crossDeltaX, 
                midPoint.Y + crossDeltaY);
            var bisector = new SegmentConfiguration(noGoHashBisectorEnd, noGoHashBisectorStart);
            bisector.StrokeWidth = Width;
            bisector.Color = color;
            nogoParts.Add(bisector);
            var noGoHashCrossMainEnd = new Point(midPoint.X - crossDeltaX, 
                midPoint.Y - crossDeltaY);
            var noGoHashCrossMainStart = new Point(midPoint.X - arcDeltaX + crossDeltaX, 
                midPoint.Y - arcDeltaY + crossDeltaY);
            var crossMain = new SegmentConfiguration(noGoHashCrossMainEnd, noGoHashCrossMainStart);
            crossMain.StrokeWidth = Width;
            crossMain.Color = color;
            return crossMain;
        }

        protected bool HasTailArrow()
        {
            return false;
        }

        protected bool HasHeadArrow()
        {
            return false;
        }

        /// <summary>
        /// Rotates arrowStart about arrowCenter by angularSize degrees, keeping its distance from
        /// the center.
        /// </summary>
        private Point CalculateArrowEnd(Point arrowStart, Point arrowCenter, double angularSize)
        {
            var arrowHeadAngle = GeometricOperations.Angle(arrowCenter, arrowStart);
            var arrowLength = GeometricOperations.Distance(arrowCenter, arrowStart);
            var arrowTailAngle = arrowHeadAngle + GeometricOperations.DegreesToRadians(angularSize);
            return GeometricOperations.Offset(arrowCenter, arrowTailAngle, arrowLength);
        }

        #endregion

    }
}
