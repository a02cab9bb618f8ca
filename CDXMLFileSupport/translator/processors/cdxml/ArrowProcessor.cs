using System.Collections.Generic;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Processor for arrow defintition.
    /// </summary>
    public class ArrowProcessor<E> : ArcProcessor<E> where E : Environment
    {
        /** Constants. */
        private const double MIN_ARROW_SIZE = 0.4;
        private const int ARROWHEAD_NUMBER_OF_POINTS = 3;
        private const int ARROW_TOP_POINT = 0;
        private const int ARROW_BASE_POINT = 1;
        private const int ARROW_END_POINT = 2;

        /** <inheritDoc></inheritDoc> */
        protected override string TypeString
        {
            get
            {
                // A missing lineType yields an empty string rather than null.
                return lineType != null ? lineType : "";
            }
        }

        private bool rightSide = false;
        private bool leftSide = false;
        private double halfArrowDirection = 0;

        /// <summary>
        /// Base constructor that initializes the <code>ArrowProcessor</code>.
        /// </summary>
        public ArrowProcessor() : base()
        {
        }

        protected override void Cleanup()
        {
            // The per-arrowhead state is reset before base.Cleanup, so nothing carries over into
            // the next element.
            rightSide = false;
            leftSide = false;
            halfArrowDirection = 0;
            base.Cleanup();
        }

        /// <summary>
        /// Process the arrow attributes.
        /// </summary>
        protected override void Process()
        {
            CDXMLEnvironment env = (CDXMLEnvironment)(object)myEnvironment;
            CompositeShapeConfiguration arrowResultingConfig = null;

            // base.Process fills myResultingConfiguration and the geometry fields read below, so
            // it must run before either is used.
            base.Process();
            IShapeBuilderConfiguration config = myResultingConfiguration;

            /** The arrow consists of a head and the shaft. */
            List<IShapeBuilderConfiguration> arrowParts = new List<IShapeBuilderConfiguration>();
            // The base configuration is always the first part. Head, tail, no-go and dipole parts
            // are appended after it in that order.
            arrowParts.Add(config);

            ParsedElement el = Element;
            double arrowHeadLength = arrowCenterSize * LineWidth;
            // This raises the head width to at least 0.4, so 0.1 becomes 0.4. The ratio below and
            // the no-go parts both see the clamped value.
            arrowHeadWidth = System.Math.Max(arrowHeadWidth, MIN_ARROW_SIZE);
            double arrowWidth = System.Math.Abs(arrowHeadSize) * LineWidth;

            // The ratio stays 0 when arrowHeadSize is 0, which avoids dividing by zero; a zero
            // ratio gives a zero-width head at 256. For example, 0.4 / |-2| = 0.2.
            double ratio = 0;
            if (arrowHeadSize != 0)
                ratio = System.Math.Abs(arrowHeadWidth / arrowHeadSize);
            double angle = GeometricOperations.Angle(arrowEnd, arrowStart);

            Point basePoint = null;
            Point basePointEnd = null;

            /** In case we have an arc. */
            if (angularSize != 0)
            {
                /** At first, with HeadStart. */
                basePoint = CalculateBasePoint(arrowStart,
                        arrowEnd, arrowCenter, angularSize,
                        arrowCenterSize, true);
                /** Now with HeadEnd or HeadEndDisplaced. */
                if (HeadStartDisplaced == null)
                {
                    basePointEnd = CalculateBasePoint(arrowStart,
                            arrowEnd, arrowCenter, angularSize,
                            arrowCenterSize, false);
                }
                else
                {
                    /** Full angle being used for the arrows diplacement. */
                    angularSize = angularSize / System.Math
                            .Abs(arrowEquilibriumRatio);
                    // The division above changes the angularSize field for the rest of this pass,
                    // including the checks at 190, 331 and 525. For example, -90 with a ratio of
                    // 1.5 becomes -60. The divisor is taken as an absolute value, so the sign
                    // survives and still picks which displaced point is passed first.
                    if (angularSize < 0)
                    {
                        // The displaced points are swapped by the sign of the angle. This must
                        // stay in step with the choice of topPoint at 190, so the tail's base and
                        // tip come from the same end.
                        basePointEnd = CalculateBasePoint(HeadStartDisplaced,
                                HeadEndDisplaced, arrowCenter, angularSize,
                                arrowCenterSize, false);
                    }
                    else
                    {
                        basePointEnd = CalculateBasePoint(HeadEndDisplaced,
                                HeadStartDisplaced, arrowCenter, angularSize,
                                arrowCenterSize, false);
                    }
                }
            }
            else
            {
                // Determining length and width in percentage values
                arrowHeadLength = CalculateProportionalArrowHeadLengthAndWid(false);
                arrowWidth = CalculateProportionalArrowHeadLengthAndWid(true);

                basePoint = GeometricOperations.Offset(arrowStart, angle,
                        -arrowHeadLength);
                // The two offsets have opposite signs along the same angle, so the two base points
                // move in opposite directions along the shaft line.
                basePointEnd = GeometricOperations.Offset(arrowEnd, angle,
                        arrowHeadLength);
            }

            /** We can covert the head into an actual arrow. */
            bool arrowAtStart = false;
            if (el.HasAttribute("ArrowheadHead"))
            {
                arrowAtStart = true;
                arrowParts = GetArrowheadEndOrStartConfiguration(arrowParts, arrowHeadLength,
                                 arrowWidth, ratio, basePoint, arrowAtStart);
            }

            /** We can covert the tail into an actual arrow. */
            if (el.HasAttribute("ArrowheadTail"))
            {
                arrowAtStart = false;
                arrowParts = GetArrowheadEndOrStartConfiguration(arrowParts, arrowHeadLength,
                                 arrowWidth, ratio, basePointEnd, arrowAtStart);
            }

            /** Check if we have the noGo attribute and create the parts. */
            if (el.HasAttribute("NoGo"))
            {
                // By now the arrowHeadWidth field holds the width left by the last arrowhead built
                // (set at 260, 278 or 363), not the clamped value from 66. The clamped value is
                // used only when neither a head nor a tail was drawn.
                arrowParts.AddRange(GetNoGoParts(el.GetAttribute("NoGo"), arrowHeadWidth));
            }

            // The comparison ignores case, so YES also enables the dipole.
            if (el.HasAttribute("Dipole")
                && el.GetAttribute("Dipole") != null
                && StringUtils.EqualsIgnoreCase(el.GetAttribute("Dipole"), "yes"))
            {
                // Arc handling for the dipole depends on whether the AngularSize attribute is
                // present, not on whether angularSize is nonzero as at 78.
                bool isArc = el.HasAttribute("AngularSize");

                arrowParts.AddRange(GetDipoleParts(basePoint, isArc));
            }

            arrowResultingConfig = new CompositeShapeConfiguration("Arrow", arrowParts);
            arrowResultingConfig.ZOrder = zOrder;
            ResultingConfiguration = arrowResultingConfig;
        }

        /// <summary>
        /// The arrowheads (heads or tails) configurations to the arrow parts (shaft and heads).
        /// </summary>
        /// <param name="arrowParts">The arrow parts (shaft and head) to be added.</param>
        /// <param name="arrowHeadLength">The arrow of the arrow head length.</param>
        /// <param name="arrowWid">The arrow of the arrow head width.</param>
        /// <param name="headRatio">The arrowhead proportion.</param>
        /// <param name="basePoint">The arrow endpoint.</param>
        /// <param name="arrowAtStart">Is arrow head at the start.</param>
        /// <returns>The provided arrow parts (shaft and head) with the arrowhead parts added.</returns>
        private List<IShapeBuilderConfiguration> GetArrowheadEndOrStartConfiguration(List<IShapeBuilderConfiguration> arrowParts, double arrowHeadLength,
                        double arrowWid, double headRatio, Point basePoint, bool arrowAtStart)
        {
            Point topPoint = null;
            string arrowheadType;

            // We take the start point of the arrow
            if (arrowAtStart)
            {
                topPoint = arrowStart;
                arrowheadType = arrowheadHead;
            }
            else
            {
                // We take the end point of the arrow
                if (HeadEndDisplaced == null)
                {
                    topPoint = arrowEnd;
                }
                else
                {
                    // This mirrors the sign check at 96: a negative angle puts the tail tip at
                    // HeadEndDisplaced.
                    if (angularSize < 0)
                    {
                        topPoint = HeadEndDisplaced;
                    }
                    else
                    {
                        topPoint = HeadStartDisplaced;
                    }
                }

                arrowheadType = arrowheadTail;
            }

            arrowParts.Add(
                    GetArrowheadConfiguration(arrowAtStart, topPoint, basePoint,
                            arrowHeadLength, arrowWid, headRatio, arrowheadType)
            );

            return arrowParts;
        }

        /// <summary>
        /// Creates an arrowhead from the given points and values.
        /// </summary>
        /// <param name="arrowAtStart">Is arrow head at start.</param>
        /// <param name="topPoint">The arrow head peak point.</param>
        /// <param name="basePoint">The arrow head base point.</param>
        /// <param name="arrowHeadLength">The arrow head length.</param>
        /// <param name="arrowWid">The arrowhead width.</param>
        /// <param name="headRatio">The arrowhead proportion.</param>
        /// <param name="arrowheadType">The arrowhead to be created.</param>
        /// <returns>The arrow head representation as a <code>CompositeShapeConfiguration</code>.</returns>
        private ArrowHeadConfiguration GetArrowheadConfiguration(bool arrowAtStart, Point topPoint, Point basePoint, double arrowHeadLength,
                        double arrowWid, double headRatio, string arrowheadType)
        {
            // These fields outlive a single call. Without this reset, the tail would inherit the
            // head's side flags and half-arrow direction.
            halfArrowDirection = 0;

            rightSide = false;
            leftSide = false;

            ArrowHeadConfiguration head;

            double angle = GeometricOperations.Angle(basePoint, topPoint);

            /** The arrowHead length. */
            double length = 0;
            /** The arrowHead width. */
            double factor = 0;
            if (arrowCenterSize > 0)
            {
                // The head length is the base-to-top distance scaled by |arrowHeadSize /
                // arrowCenterSize|. For example, 10 * 6 / 4 = 15. When arrowCenterSize is not
                // positive the length stays 0, so endPoint coincides with topPoint.
                length = GeometricOperations.Distance(basePoint, topPoint) * System.Math.Abs(arrowHeadSize / arrowCenterSize);
            }
            Point endPoint = GeometricOperations.Offset(topPoint, angle, -length);

            if (arrowWid > 0)
            {
                // For example, a distance of 10 and a width of 4 give 10 / 4 / 2 = 1.25. The
                // factor stays 0 when the width is not positive.
                factor = GeometricOperations.Distance(basePoint, topPoint) / arrowWid / 2;
            }

            /** Some exceptions. */
            bool retroArrow = arrowType != null && arrowType.Equals("RetroSynthetic");
            if (!retroArrow)
            {
                rightSide = false;
                leftSide = false;

                // This is the top-to-end vector turned by 90 degrees and scaled by headRatio, so
                // its length is headRatio times the head length. For example, a length of 15 and a
                // ratio of 0.2 give a width of 3.
                Point halfOffsetN = new Point(headRatio * (endPoint.Y - topPoint.Y),
                        -headRatio * (endPoint.X - topPoint.X));

                /* We determine how wide the arrow head will be. */
                arrowHeadWidth = GeometricOperations.Distance(halfOffsetN);

                /*
                 * Now we need to check if we have to move half of the arrowhead.
                 */
                if (!arrowheadType.Equals("Full"))
                {
                    /** We shift the points for drawing half arrow. */
                    Point[] shiftedPoints = MoveHalfArrowheadPerpendicularly(topPoint,
                            basePoint, endPoint, headRatio, arrowheadType, angle, arrowAtStart);

                    topPoint = shiftedPoints[ARROW_TOP_POINT];
                    basePoint = shiftedPoints[ARROW_BASE_POINT];
                    endPoint = shiftedPoints[ARROW_END_POINT];
                }
            }
            else
            {
                // Retrosynthetic heads use the passed head length as their width and skip the
                // perpendicular shift. Only the side flags are set.
                arrowHeadWidth = arrowHeadLength;

                if (arrowheadType.Equals("HalfLeft"))
                {
                    leftSide = true;
                }
                else if (arrowheadType.Equals("HalfRight"))
                {
                    rightSide = true;
                }
            }

            if (arrowType != null
                    && arrowType.Equals("Equilibrium"))
            {
                Point[] shiftedPoints = MoveEquilibriumArrowhead(arrowAtStart, topPoint, basePoint, endPoint, angle);

                topPoint = shiftedPoints[ARROW_TOP_POINT];
                basePoint = shiftedPoints[ARROW_BASE_POINT];
                endPoint = shiftedPoints[ARROW_END_POINT];
            }

            head = CreateArrowhead(basePoint, topPoint,
                    endPoint, arrowHeadWidth, angle, factor, rightSide,
                    leftSide);

            // This tests the arrowHeadType field, not the arrowheadType parameter. Hollow heads
            // end up filled with backgroundColor, which overrides the unfilled state left by
            // CreateArrowhead.
            if (arrowHeadType.Equals("Hollow"))
            {
                head.IsFill = true;
                head.FillColor = backgroundColor;
            }

            head.Color = color;

            return head;
        }
        /// <summary>
        /// Move the half of arrowheads perpendicularly to the length angle.
        /// </summary>
        /// <param name="topPoint">The arrow head peak point.</param>
        /// <param name="basePoint">The arrow head base point.</param>
        /// <param name="endPoint">The arrow head end point.</param>
        /// <param name="headRatio">The arrowhead proportion.</param>
        /// <param name="arrowheadType">The arrowhead type.</param>
        /// <param name="angle">The arrow length angle.</param>
        /// <param name="arrowAtStart">Is arrow head at the start.</param>
        /// <returns>The base, top and end points for the shifted arrowheads.</returns>
        private Point[] MoveHalfArrowheadPerpendicularly(Point topPoint, Point basePoint,
                        Point endPoint, double headRatio, string arrowheadType, double angle, bool arrowAtStart)
        {
            Point[] shiftedPoints = new Point[ARROWHEAD_NUMBER_OF_POINTS];

            double moveHalfArrowDownToFitTail = 0;
            // An equilibrium tail on an arc shifts by twice the width, and any other arrowhead
            // type except Hollow or Angle shifts by half of it. For example, a width of 2 gives -4
            // or -1. Straight Hollow and Angle heads are not shifted. These comparisons ignore
            // case, unlike the ones at 304 and 442.
            if (arrowType != null && arrowType.Equals("Equilibrium")
                && !arrowAtStart && angularSize != 0 && arrowEquilibriumRatio != 0)
            {
                moveHalfArrowDownToFitTail = -width * 2;
            }
            else if (!StringUtils.EqualsIgnoreCase(arrowHeadType, "Hollow")
                    && !StringUtils.EqualsIgnoreCase(arrowHeadType, "Angle"))
            {
                moveHalfArrowDownToFitTail = -width / 2;
            }

            // Any type other than HalfLeft, including unrecognised ones, is drawn as the right
            // half. Full never reaches this method.
            if (arrowheadType.Equals("HalfLeft"))
            {
                leftSide = true;
                /* Adding/Subtracting 90 degrees to create half hook. */
                halfArrowDirection = angle - System.Math.PI / 2;
            }
            else
            {
                rightSide = true;
                /* Adding/Subtracting 90 degrees to create half hook. */
                halfArrowDirection = angle + System.Math.PI / 2;
            }

            /* Offsetting each of the arrow parts towards the calculated angle. */
            shiftedPoints[ARROW_TOP_POINT] = GeometricOperations.Offset(topPoint,
                        halfArrowDirection, moveHalfArrowDownToFitTail);
            shiftedPoints[ARROW_BASE_POINT] = GeometricOperations.Offset(basePoint,
                        halfArrowDirection, moveHalfArrowDownToFitTail);
            shiftedPoints[ARROW_END_POINT] = GeometricOperations.Offset(endPoint,
                        halfArrowDirection, moveHalfArrowDownToFitTail);

            // The reported head width grows by half the stroke width, for example from 3 to 3.5
            // for a width of 1.
            arrowHeadWidth += Width / 2;

            return shiftedPoints;
        }

        /// <summary>
        /// Move top, base and end point  equilibrium arrow head.
        /// </summary>
        /// <param name="arrowAtStart">Is arrow head at start.</param>
        /// <param name="topPoint">The arrow head peak point.</param>
        /// <param name="basePoint">The arrow head base point.</param>
        /// <param name="endPoint">The arrow head end point.</param>
        /// <param name="angle">The angle of the arrow head.</param>
        /// <returns>The new points of the equilibrium point.</returns>
        private Point[] MoveEquilibriumArrowhead(bool arrowAtStart, Point topPoint,
                        Point basePoint, Point endPoint, double angle)
        {
            Point[] shiftedPoints = new Point[ARROWHEAD_NUMBER_OF_POINTS];

            /* We move each arrow head as per the spacing defined in the CDXML. */
            shiftedPoints[ARROW_TOP_POINT] = GeometricOperations.Offset(topPoint, halfArrowDirection,
                    shaftSpacing);
            shiftedPoints[ARROW_BASE_POINT] = GeometricOperations.Offset(basePoint, halfArrowDirection,
                    shaftSpacing);
            shiftedPoints[ARROW_END_POINT] = GeometricOperations.Offset(endPoint, halfArrowDirection,
                    shaftSpacing);

            /* Now we check if we have to move them orthogonally. */
            int moveFactor = 1;
            bool equilibrium = false;
            // Only a tail without equilibriumAtHead (moved backwards) or a head with
            // equilibriumAtHead (moved forwards) is displaced along the arrow. The other
            // combinations get only the shaftSpacing shift.
            if (!arrowAtStart && !equilibriumAtHead)
            {
                moveFactor *= -1;
                equilibrium = true;
            }
            else if (arrowAtStart && equilibriumAtHead)
            {
                equilibrium = true;
            }

            if (equilibrium)
            {
                shiftedPoints[ARROW_TOP_POINT] = GeometricOperations.Offset(
                            shiftedPoints[ARROW_TOP_POINT], angle, moveFactor
                                    * DisplacedOffset);
                shiftedPoints[ARROW_BASE_POINT] = GeometricOperations.Offset(
                            shiftedPoints[ARROW_BASE_POINT], angle, moveFactor
                                    * DisplacedOffset);
                shiftedPoints[ARROW_END_POINT] = GeometricOperations.Offset(
                        shiftedPoints[ARROW_END_POINT], angle, moveFactor
                                * DisplacedOffset);
            }

            return shiftedPoints;
        }

        /// <summary>
        /// Creates a specific <code>SplineConfiguration</code> for the arrowhead.
        /// </summary>
        /// <param name="basePoint">The arrow head base point.</param>
        /// <param name="topPoint">The arrow head peak point.</param>
        /// <param name="endPoint">The arrow head end point.</param>
        /// <param name="arrowHeadWidth">The arrowhead width.</param>
        /// <param name="angle">The angle of the arrow head.</param>
        /// <param name="factor">The arrowhead proportion.</param>
        /// <param name="rightSide">Flag for the right side of the arrow head.</param>
        /// <param name="leftSide">Flag for the left side of the arrow head.</param>
        /// <returns>The appropriate <code>SplineConfiguration</code> for the arrowhead type.</returns>
        private ArrowHeadConfiguration CreateArrowhead(Point basePoint, Point topPoint,
                        Point endPoint, double arrowHeadWidth,
                        double angle, double factor, bool rightSide,
                        bool leftSide)
        {
            ParsedElement el = Element;

            ArrowHeadConfiguration head = null;

            // Without the attribute, or with any value other than Hollow or Angle, the head is a
            // filled shape. Hollow and Angle heads are stroked with Width instead.
            if (el.HasAttribute("ArrowheadType"))
            {
                if (el.GetAttribute("ArrowheadType").Equals("Hollow"))
                {
                    head = ArrowHeadConfiguration.GetArrowHeadShape(basePoint,
                            topPoint, endPoint, arrowHeadWidth, angle,
                            factor, rightSide, leftSide);
                    head.StrokeWidth = Width;
                } // Else we check if we should build a hook-like arrow head.
                else if (el.GetAttribute("ArrowheadType").Equals("Angle"))
                {
                    head = ArrowHeadConfiguration.GetFullArrowHeadAngle(topPoint,
                            endPoint, arrowHeadWidth, angle, rightSide,
                            leftSide);
                    head.StrokeWidth = Width;
                } // Else the solid or default will be used.
                else
                {
                    head = ArrowHeadConfiguration.GetArrowHeadShape(basePoint,
                            topPoint, endPoint, arrowHeadWidth, angle,
                            factor, rightSide, leftSide);
                    head.IsFill = true;
                }
            }
            else
            {
                head = ArrowHeadConfiguration.GetArrowHeadShape(basePoint,
                        topPoint, endPoint, arrowHeadWidth, angle,
                        factor, rightSide, leftSide);
                head.IsFill = true;
            }

            head.LineCap = LineCap.Butt;
            head.LineJoin = LineJoin.Miter;
            // The sharpest corner of the offset triangle is passed, so the miter limit follows the
            // narrowest tip.
            head.MiterLimit = GetMiterLimit(GetMinorAngle(topPoint, basePoint, endPoint,
                            arrowHeadWidth, angle, factor));

            return head;
        }

        /** <inheritDoc></inheritDoc> */
        public double GetMinorAngle(Point startPoint, Point basePoint, Point endPoint, double arrowHeadWidth, double angle, double factor)
        {
            double minorAngle;
            double angleNormal = angle + System.Math.PI / 2;
            double arrowHeadLength = GeometricOperations.Distance(endPoint, startPoint);

            Point endPointOffsetted = GeometricOperations.Offset(endPoint, angleNormal, arrowHeadWidth);
            Point basePointOffsetted = GeometricOperations.Offset(basePoint, angle, arrowHeadLength * factor);

            double startPointAngle = System.Math.Acos(GeometricOperations.Cosine(startPoint, endPointOffsetted,
                    basePointOffsetted));
            double endPointOffsettedAngle = System.Math.Acos(GeometricOperations.Cosine(endPointOffsetted,
                    basePointOffsetted, startPoint));
            double basePointOffsettedAngle = System.Math.Acos(GeometricOperations.Cosine(basePointOffsetted,
                    startPoint, endPointOffsetted));

            // The three angles of a triangle sum to π, so this minimum is at most π/3 for a
            // non-degenerate triangle.
            minorAngle = System.Math.Min(startPointAngle, endPointOffsettedAngle);
            minorAngle = System.Math.Min(minorAngle, basePointOffsettedAngle);

            return minorAngle;
        }

        /// <summary>
        /// Builds the connectors of the arrow dipole.
        /// </summary>
        /// <param name="basePoint">The arrow base point.</param>
        /// <param name="isArc">Is the arrow an arc.</param>
        /// <returns>All the parts of the arrow dipole.</returns>
        private List<IShapeBuilderConfiguration> GetDipoleParts(Point basePoint, bool isArc)
        {
            List<IShapeBuilderConfiguration> dipoleParts = new List<IShapeBuilderConfiguration>();
            Point basePointOffsetted;
            translator.utils.Vector endVector;

            /* Offsetting base to dipole endpoint. */
            if (isArc)
            {
                Matrix2D matrix2D = new Matrix2D();

                /* We need to rotate it in the opposite direction. */
                // Making a translation for fixing distortions in the plane because of Matrix2D.
                Point fixedPoint = this.matrix.Transform(center);
                // Translating to the centre, rotating and translating back rotates about
                // fixedPoint rather than about the origin.
                matrix2D.Translate(-(float)fixedPoint.X, -(float)fixedPoint.Y);
                double moveOffset = 0;
                double currentArcLength = angularSize * System.Math.PI * GeometricOperations.Distance(center, arrowStart);
                if (currentArcLength != 0)
                {
                    // This is 1 minus the head width over the real arc length, because
                    // angularSize*π*r is 180 times the arc length in degrees. For example, 90
                    // degrees with r = 10 gives an arc of about 15.71, and a width of 0.4 gives
                    // about 0.9745, so the rotation is about 87.7 degrees instead of 90. A zero
                    // arc length leaves moveOffset at 0, so there is no rotation.
                    moveOffset = 1 - System.Math.Abs(180 * arrowHeadWidth / currentArcLength);
                }
                matrix2D.Rotate((float)GeometricOperations.DegreesToRadians(angularSize * moveOffset));

                matrix2D.Translate((float)fixedPoint.X, (float)fixedPoint.Y);
                Point aux = this.matrix.Transform(arrowStart);
                Point rotatedPoint = matrix2D.Transform(aux);
                aux.X = rotatedPoint.X;
                aux.Y = rotatedPoint.Y;

                // The rotation happens in the matrix's space, so the result is mapped back through
                // inverseMatrix before it is measured against center.
                basePointOffsetted = inverseMatrix.Transform(aux);
                // The radial direction from the centre is scaled to the head width, so the dipole
                // crosses the arc across its curve. A zero-length vector is left unscaled.
                endVector = new translator.utils.Vector(basePointOffsetted.Subtract(center));

                if (endVector.GetLength() > 0)
                {
                    double scale = arrowHeadWidth / endVector.GetLength();
                    endVector = endVector.ByScalar(scale);
                }
            }
            else
            {
                /* Peeling off a segment in a fixed scale to avoid distortions due to the zoom. */
                basePointOffsetted = new Point(basePoint);
                basePointOffsetted = CDXMLEnvironment.FixedScale2D(basePointOffsetted, arrowEnd,
                            System.Math.Abs(arrowHeadWidth));
                endVector = new translator.utils.Vector(basePointOffsetted.Subtract(arrowEnd));

                if (endVector.GetLength() > 0)
                {
                    double scale = arrowHeadWidth / endVector.GetLength();
                    endVector.ByScalar(scale);
                }

                // The vector runs along the shaft, and its normal turns the dipole bar across it.
                endVector = endVector.GetNormal();
            }

            /* Creating end points for the dipole. */
            Point end1 = basePointOffsetted.Offset(endVector);
            // end1 and end2 lie on opposite sides of basePointOffsetted, so the bar is centred on
            // that point.
            Point end2 = basePointOffsetted.Offset(endVector.ByScalar(-1));

            /* Calculating points for the dipole. */
            SegmentConfiguration dipoleConfig = new SegmentConfiguration(end1, end2);
            dipoleConfig.StrokeWidth = Width;
            dipoleConfig.Color = color;

            dipoleParts.Add(dipoleConfig);
            return dipoleParts;
        }
    }
}
