/*
 * Turns a CDXML bond element into shape-builder configurations and GDI+ regions for drawing.
 * Configure reads the bond's node coordinates, spacing, order and double-bond side from its
 * attributes and the CDXMLEnvironment. InitializeBondJoinPoints then fixes the trimmed end centers
 * and corners: it moves ends onto attached label characters, clips them against label areas and
 * applies margins. DoubleBondProcess, TripleBondProcess and QuadrupleBondProcess read that shared
 * per-bond state to lay out the extra parallel lines, using FindAppendages and
 * CalculateDoublePosition to inspect neighbouring bonds. The region helpers turn configurations
 * into regions so crossing-bond overlaps and label boxes can be excluded or intersected and turned
 * back into filled outlines, and Cleanup resets the per-bond fields between elements.
 */
using GdiPlusHelper.Dom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.utils.items;
using Point = translator.utils.Point;
using Region = System.Drawing.Region;
using StringUtils = translator.utils.StringUtils;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Every instance member casts Environment to CDXMLEnvironment through object, so the run-time
    /// environment must be a CDXMLEnvironment or the cast throws InvalidCastException. Fields are
    /// filled in a fixed order: Configure sets the raw coordinates, spacing and order,
    /// InitializeBondJoinPoints sets the trimmed centers, corners and bondAngle, and only after
    /// both can the multiple-bond builders and overlap helpers be used.
    /// </summary>
    public abstract class BondProcessor<E> : CDXMLProcessor<E> where E : Environment
    {
        /// <summary>
        /// The width of the shapes rendered in the calculation of the closest point.
        /// </summary>
        private const double WIDTH_CUT_AREA = 100.0;

        /// <summary>
        /// The height of the shapes rendered in the calculation of the closest point.
        /// </summary>
        private const double HEIGHT_CUT_AREA = 100.0;

        /// <summary>
        /// The cosine of 15 degrees is ~0.966, which would mean that a double bond
        /// right above or below another would be detected as an appendage, if the array of
        /// predecessors and successors where used.
        /// </summary>
        private static readonly double COSINE_THRESHOLD_IN = Math.Cos(0.2617993877991494);

        /// <summary>
        /// Starting value for the best cosine kept per side in FindAppendages. A linked bond is
        /// taken only when its cosine is strictly greater than this value and than the best one
        /// found so far on its side, so a neighbour whose cosine is at or below this value is never
        /// returned as an appendage.
        /// </summary>
        private const double COSINE_THRESHOLD_OUT = -0.9767;

        /// <summary>
        /// The right position constant for double bonds.
        /// </summary>
        protected const int RIGHT_DOUBLE_POSITION = 0;

        /// <summary>
        /// The left position constant for double bonds.
        /// </summary>
        protected const int LEFT_DOUBLE_POSITION = 1;

        /// <summary>
        /// The center position constant for double bonds.
        /// </summary>
        protected const int CENTER_DOUBLE_POSITION = 2;

        /// <summary>
        /// The width of the render context used in the calculation of the closest point.
        /// </summary>
        private const int RENDER_CONTEXT_WIDTH = 100;

        /// <summary>
        /// The height of the render context used in the calculation of the closest point.
        /// </summary>
        private const int RENDER_CONTEXT_HEIGHT = 100;

        /// <summary>
        /// The width of the line representing the distance of two parallel lines of a double bond is the line width multiplied by the RATE.
        /// </summary>
        private const double BOND_SPACING_LINE_WIDTH_PROPORTION = 2.0F;

        /// <summary>
        /// The proportion used to reduce the size of a superscript in relation to the non superscript text font size assuming the same base font.
        /// </summary>
        private const double FONT_SIZE_PERCENT_FOR_SUPERSCRIPT = 3.00 / 4.00;

        /// <summary>
        /// The proportion used to reduce the size of a subscript in relation to the non superscript text font size assuming the same base font.
        /// </summary>
        private const double FONT_SIZE_PERCENT_FOR_SUBSCRIPT = 3.00 / 4.00;

        /// <summary>
        /// The factor used to scale the bounds of the shapes rendered in the calculation of the closest point.
        /// </summary>
        private const float BOUNDS_SCALE = 10;

        /// <summary>
        /// Name given to the GeometricLine that InitializeBondJoinPoints builds for clipping the
        /// bond against its labels.
        /// </summary>
        private const string BOND = "bond";

        /// <summary>
        /// Order values as they appear in the Order attribute. They are compared as strings, and
        /// every value except DATIVE_BOND_ORDER is also run through Double.Parse in
        /// InitializeBondJoinPoints and GetBondWidth, so the dative check has to come first
        /// wherever a number is needed.
        /// </summary>
        private const string SIMPLE_BOND_ORDER = "1";
        private const string DOUBLE_BOND_ORDER = "2";
        /// <summary>
        /// The 1.5 order is the dashed double bond. Configure rewrites it to a single bond when
        /// Display is Dash and Display2 is Solid, and GetBondWidth counts it as two lines.
        /// </summary>
        private const string DOUBLE_DASHED_BOND_ORDER = "1.5";
        private const string TRIPLE_BOND_ORDER = "3";
        private const string QUADRUPLE_BOND_ORDER = "4";
        private const string DATIVE_BOND_ORDER = "dative";

        /// <summary>
        /// Caps each end margin at a quarter of the distance between the positioned ends; for
        /// example, a 20-unit bond allows at most 5 units of margin at each end.
        /// </summary>
        private const double MAX_MARGIN_WIDTH_PERCENTAGE = 0.25;

        /// <summary>
        /// Raw node coordinates of the bond, set only in Configure and zeroed in Cleanup. Unlike
        /// pointBeginCenter and pointEndCenter they are never trimmed, so GetBeginTextClosestPoint,
        /// GetEndTextClosestPoint and SubtractTextShape measure from the untrimmed ends.
        /// </summary>
        private double x1;
        private double y1;
        private double x2;
        private double y2;
        /// <summary>
        /// BondSpacing attribute as parsed. CalculateBondSpacing reads a positive value as a
        /// percentage of the bond length and a negative one as an absolute distance, while
        /// GetBondWidth uses it directly as the gap between lines.
        /// </summary>
        private double bondSpacing;

        /// <summary>
        /// Order attribute, or SIMPLE_BOND_ORDER when the attribute is absent. It stays null when
        /// Configure finds one of its four required spacing and width attributes missing.
        /// </summary>
        private string bondOrder;

        /// <summary>
        /// Node coordinates as Point objects. The multiple-bond builders pass them to
        /// CalculateBondSpacing, so the spacing is measured on the untrimmed length.
        /// </summary>
        protected Point bondBegin;
        protected Point bondEnd;
        /// <summary>
        /// Half of a three-quarter label font plus the line width, set only when the node at that
        /// end is a floating attachment point. Otherwise it keeps zero from its default value or
        /// from Cleanup.
        /// </summary>
        protected double attachmentPointOffsetBegin;
        protected double attachmentPointOffsetEnd;
        /// <summary>
        /// One of the *_DOUBLE_POSITION constants, computed by Configure only for orders 2 and 1.5.
        /// For other orders it keeps its previous value, which is 0 (right) on a new instance and
        /// -1 after Cleanup.
        /// </summary>
        protected int doublePosition;
        /// <summary>
        /// Center, left and right corners of each bond end after trimming. The corners come from
        /// the environment's join results, from InitializeBondJoinPoints or from
        /// RecalculateBondJoinPoints, and they stay null after Cleanup when none of these supplies
        /// them.
        /// </summary>
        protected Point pointBeginLeft;
        protected Point pointBeginCenter;
        protected Point pointBeginRight;
        protected Point pointEndLeft;
        protected Point pointEndCenter;
        protected Point pointEndRight;
        /// <summary>
        /// Angle of the positioned bond, set near the end of InitializeBondJoinPoints from the
        /// clipped end points. The multiple-bond, overlap and corner helpers offset perpendicular
        /// to it, so it must be set before they run.
        /// </summary>
        protected double bondAngle;

        /// <summary>
        /// Read-only access for subclasses to the raw coordinates, order and spacing that Configure
        /// stores.
        /// </summary>
        protected double X1 { get { return x1; } }
        protected double Y1 { get { return y1; } }
        protected double X2 { get { return x2; } }
        protected double Y2 { get { return y2; } }
        protected string Order { get { return bondOrder; } }
        protected double BondSpacing { get { return bondSpacing; } }

        /// <summary>
        /// Constructors a new CDX File processor
        /// </summary>        
        public BondProcessor()
        {
        }

        /// <summary>
        /// Reads the bond's geometry only when BondSpacing, HashSpacing, LineWidth and BoldWidth
        /// are all present. Otherwise every field assigned here keeps its previous value, including
        /// a null bondOrder after Cleanup. The environment cast comes first, and base.Configure
        /// runs before any attribute is read.
        /// </summary>
        protected override void Configure()
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            base.Configure();

            var bond = Element;

            if (bond.HasAttribute("BondSpacing") && bond.HasAttribute("HashSpacing")
                && bond.HasAttribute("LineWidth") && bond.HasAttribute("BoldWidth"))
            {

                // When the bond lists crossing bonds, the environment is asked to check this bond
                // before its coordinates are parsed.
                if (bond.HasAttribute("CrossingBonds"))
                {
                    var crossingBonds = bond.GetAttribute("CrossingBonds");
                    cdxmlenv.CheckCrossBond(bond);
                }

                // ParseCoords looks up both node coordinates through the environment and returns
                // null unless the element has both B and E, so the bond must name both nodes to
                // get past the next line.
                var points = ParseCoords(Element);

                bondBegin = points.Begin;
                bondEnd = points.End;

                x1 = points.Begin.X;
                y1 = points.Begin.Y;
                x2 = points.End.X;
                y2 = points.End.Y;

                String beginNodeId;
                beginNodeId = bond.GetAttribute("B");
                // For a floating attachment point the offset is half of a superscript-sized label
                // plus the line width. For example, label size 10 and line width 1 give (10 × 0.75
                // + 1) / 2 = 4.25.
                if (cdxmlenv.IsFloatingAttachmentPoint(beginNodeId))
                {
                    attachmentPointOffsetBegin = (cdxmlenv.LabelFontSize * FONT_SIZE_PERCENT_FOR_SUPERSCRIPT + lineWidth) / 2;
                }

                String endNodeId;
                endNodeId = bond.GetAttribute("E");
                if (cdxmlenv.IsFloatingAttachmentPoint(endNodeId))
                {
                    attachmentPointOffsetEnd = (cdxmlenv.LabelFontSize * FONT_SIZE_PERCENT_FOR_SUPERSCRIPT + lineWidth) / 2;
                }

                double angle = GeometricOperations.Angle(x1, y1, x2, y2);
                Point bondBeginNext = null;
                Point bondEndNext = null;

                // BondSpacing is guaranteed present by the enclosing check, so Double.Parse only
                // fails here on a malformed number.
                bondSpacing = Double.Parse(bond.GetAttribute("BondSpacing"));

                if (bond.HasAttribute("Order"))
                {
                    bondOrder = bond.GetAttribute("Order");
                    // A 1.5 bond whose primary line is dashed and whose second line is solid is
                    // treated as a plain single bond. Any other 1.5 bond, and every order 2 bond,
                    // gets its side from CalculateDoublePosition, while orders 3, 4 and dative
                    // leave doublePosition untouched.
                    if (bondOrder.Equals(DOUBLE_DASHED_BOND_ORDER) && bond.HasAttribute("Display2")
                        && bond.HasAttribute("Display") && bond.GetAttribute("Display").Equals("Dash")
                        && bond.GetAttribute("Display2").Equals("Solid"))
                    {
                        bondOrder = SIMPLE_BOND_ORDER;
                    } else if (bondOrder.Equals(DOUBLE_BOND_ORDER) || bondOrder.Equals(DOUBLE_DASHED_BOND_ORDER))
                    {
                        doublePosition = CalculateDoublePosition(bond);
                    }

                } else
                {
                    // A bond with no Order attribute is treated as a single bond.
                    bondOrder = SIMPLE_BOND_ORDER;
                }
            }
        }

        /// <summary>
        /// The begin and end margins resolve the node ids B and E of the current Element through
        /// CalculateMargin.
        /// </summary>
        protected double CalculateBeginMargin()
        {
            String nodeId = Element.GetAttribute("B");
            return CalculateMargin(nodeId);
        }
        protected double CalculateEndMargin()
        {
            String nodeId = Element.GetAttribute("E");
            return CalculateMargin(nodeId);
        }

        /// <summary>
        /// A node-specific margin width from the environment takes precedence. A null answer falls
        /// back to the environment's document-wide MarginWidth, and a non-null string is parsed
        /// with Double.Parse, which throws on malformed text.
        /// </summary>
        private double CalculateMargin(String nodeId)
        {
            CDXMLEnvironment cdxmlenv = (CDXMLEnvironment)(object)Environment;
            String nodeMargin = cdxmlenv.GetNodeMarginWidth(nodeId);

            double margin;
            if (nodeMargin != null)
            {
                margin = Double.Parse(nodeMargin);
            }
            else
            {
                margin = cdxmlenv.MarginWidth;
            }
            return margin;
        }

        /// <summary>
        /// Returns the point where a line through the label's nearest perimeter point, drawn
        /// perpendicular to the bond, crosses the raw bond line. The label is the one at node B,
        /// and its perimeter point is the one nearest the far end (X2, Y2). The result is null when
        /// B or E is missing, when no label is attached at B, or when the label has no P position.
        /// </summary>
        protected Point GetBeginTextClosestPoint()
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            var bond = Element;

            Point closestPoint = null;

            if (bond.HasAttribute("B") && bond.HasAttribute("E"))
            {
                var attachedText = cdxmlenv.GetAttachedText(Element.GetAttribute("B"));

                // This local angle is taken from the raw coordinates and hides the bondAngle
                // field, so the result does not depend on InitializeBondJoinPoints having run.
                var bondAngle = GeometricOperations.Angle(X1, Y1, X2, Y2);
                var angle = bondAngle + (Math.PI / 2);

                if (attachedText != null && attachedText.HasAttribute("P"))
                {
                    // The character trimming and the P rewrite below are applied to the element
                    // returned by Copy rather than to the environment's element.
                    attachedText = attachedText.Copy();
                    var start = 0;
                    if (bond.HasAttribute("BeginAttach"))
                    {
                        start = int.Parse(bond.GetAttribute("BeginAttach"));
                    }
                    var text = attachedText.Value;
                    // Only the single character at the BeginAttach index (0 by default) is kept,
                    // so distances are measured to that character's area. An index at or past the
                    // text length makes Substring throw ArgumentOutOfRangeException, and an empty
                    // text is left as it is.
                    if (text.Length > 0) attachedText.Value = text.Substring(start, 1);

                    // RelocateText gives the anchor for the shortened text, which is written back
                    // into P so that CreateAreaFromText inside GetClosestPoint builds the area at
                    // that character's position.
                    var beginPoint = cdxmlenv.RelocateText(attachedText);

                    attachedText.AddAttribute("P", beginPoint.X + " " + beginPoint.Y);

                    // The perimeter point of the label nearest the bond's far end is where the
                    // bond would first meet the label.
                    var endPoint = GetClosestPoint(new Point(X2, Y2), attachedText);
                    // A second point one unit away in the perpendicular direction defines a line
                    // across the bond, and its intersection with the raw bond line is the point
                    // returned.
                    var endPointNext = GeometricOperations.Offset(endPoint.X, endPoint.Y, angle, 1);

                    closestPoint = GeometricOperations.Intersection(endPoint, endPointNext, new Point(x1, y1), new Point(x2, y2));
                }
            }

            return closestPoint;
        }

        /// <summary>
        /// Rebuilds the corners around the current centers from GetBeginWidth and GetEndWidth. An
        /// end attached to a label character (BeginAttach or EndAttach), or joined to another bond
        /// in the environment, keeps its corners. It uses bondAngle and the centers, so
        /// InitializeBondJoinPoints must have run first.
        /// </summary>
        protected void RecalculateBondJoinPoints()
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;

            if (!Element.HasAttribute("BeginAttach") && !cdxmlenv.IsBeginJoined(Element))
            {
                // At the begin, left is the +90° side and right the −90° side, each half the begin
                // width from the center; for example, a begin width of 2 puts each corner 1 unit
                // from the center.
                pointBeginLeft = GeometricOperations.Offset(pointBeginCenter, bondAngle + (Math.PI / 2), GetBeginWidth(Element) / 2);
                pointBeginRight = GeometricOperations.Offset(pointBeginCenter, bondAngle + (Math.PI / 2), -GetBeginWidth(Element) / 2);
            }

            if (!Element.HasAttribute("EndAttach") && !cdxmlenv.IsEndJoined(Element))
            {
                // At the end the signs are reversed, so left sits on the −90° side, matching the
                // corner order InitializeBondJoinPoints uses for join results at the end.
                pointEndLeft = GeometricOperations.Offset(pointEndCenter, bondAngle + (Math.PI / 2), -GetEndWidth(Element) / 2);
                pointEndRight = GeometricOperations.Offset(pointEndCenter, bondAngle + (Math.PI / 2), GetEndWidth(Element) / 2);
            }
        }

        /// <summary>
        /// Positions the bond ends in five steps. It starts each center from the environment's join
        /// results or the raw node coordinates, then moves each center onto the attach character of
        /// its label. It clips the bond outline against the label areas, measures bondAngle on the
        /// result, and pulls each moved center inward by its margin, capped at a quarter of the
        /// length. Configure must have set bondOrder and the raw coordinates first.
        /// </summary>
        protected virtual void InitializeBondJoinPoints()
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            var bond = Element;

            var joinResultBegin = cdxmlenv.GetBondJoinPointBeginResults(bond.Id);
            var joinResultEnd = cdxmlenv.GetBondJoinPointEndResults(bond.Id);

            // Join results supply all three corners at once. Without them only the center is
            // known, and the corners keep their previous values (null after Cleanup).
            if (joinResultBegin != null)
            {
                pointBeginLeft = joinResultBegin.Left;
                pointBeginCenter = joinResultBegin.Center;
                pointBeginRight = joinResultBegin.Right;
            }
            else
            {
                // Without join results the center is the raw node position.
                pointBeginCenter = new Point(x1, y1);
            }

            if (joinResultEnd != null)
            {
                pointEndLeft = joinResultEnd.Left;
                pointEndCenter = joinResultEnd.Center;
                pointEndRight = joinResultEnd.Right;
            }
            else
            {
                pointEndCenter = new Point(x2, y2);
            }

            // An index of -1 means the bond names no attach character.
            // RecalculatePositionWithRightAlignment maps it to the whole label size, which leaves
            // the anchor where it is, and RecalculatePositionWithLeftAlignment maps it to 0, which
            // also leaves the anchor in place.
            var attachmentIndexBegin = -1;
            if (bond.HasAttribute("BeginAttach"))
                attachmentIndexBegin = int.Parse(bond.GetAttribute("BeginAttach"));
            var attachmentIndexEnd = -1;
            if (bond.HasAttribute("EndAttach"))
                attachmentIndexEnd = int.Parse(bond.GetAttribute("EndAttach"));

            // Both helpers start from pointBeginCenter and pointEndCenter, so the centers must be
            // set by the step above before these calls.
            var beginPoint = RecalculateBeginPosition(attachmentIndexBegin);
            var endPoint = RecalculateEndPosition(attachmentIndexEnd);

            var attachedBegin = GetBeginAttached(bond);
            var attachedEnd = GetEndAttached(bond);
            var beginMargin = CalculateBeginMargin();
            var endMargin = CalculateEndMargin();

            double beginWidth = 0;
            double endWidth = 0;

            // Clipping against label areas runs only when at least one end carries attached text;
            // otherwise the positioned points pass straight to the margin step.
            if (attachedBegin != null || attachedEnd != null)
            {
                // Orders of 1.5 and above use the full multi-line width at both ends so the clip
                // outline covers every parallel line, while single and dative bonds use their
                // display-specific end widths. The dative test must come first because
                // Double.Parse would throw on "dative". For example, order 2 with LineWidth 0.6
                // and BondSpacing 18 gives 0.6 × 2 + 18 × 1 = 19.2.
                if (!bondOrder.Equals(DATIVE_BOND_ORDER) && Double.Parse(bondOrder) >= Double.Parse(DOUBLE_DASHED_BOND_ORDER))
                {
                    beginWidth = GetBondWidth(Element);
                    endWidth = GetBondWidth(Element);
                }
                else
                {
                    beginWidth = GetBeginWidth(Element);
                    endWidth = GetEndWidth(Element);
                }
                var bondLine = new GeometricLine(BOND, beginPoint, endPoint, beginWidth, endWidth);

                // The bond becomes a closed quadrilateral (left edge, end cap, right edge, then
                // closed back to the left begin) so it can be turned into a Region and intersected
                // with a label area.
                GraphicsPath bondPath = new GraphicsPath();
                bondPath.StartFigure();
                bondPath.AddLine(new PointF((float)bondLine.LeftBegin.X, (float)bondLine.LeftBegin.Y), new PointF((float)bondLine.LeftEnd.X, (float)bondLine.LeftEnd.Y));
                bondPath.AddLine(new PointF((float)bondLine.LeftEnd.X, (float)bondLine.LeftEnd.Y), new PointF((float)bondLine.RightEnd.X, (float)bondLine.RightEnd.Y));
                bondPath.AddLine(new PointF((float)bondLine.RightEnd.X, (float)bondLine.RightEnd.Y), new PointF((float)bondLine.RightBegin.X, (float)bondLine.RightBegin.Y));
                bondPath.CloseFigure();

                if (attachedBegin != null)
                {

                    // The begin is clipped with the line reversed (from end to begin). The overlap
                    // edge hit nearest the far end is chosen, and the fallback in
                    // CalculateDefaultClosestPoint moves from the begin toward the end by the
                    // margin.
                    var bondArea = new Region(bondPath);

                    var closestPoint = GetClosestPoint(bondArea, attachedBegin, new Line(endPoint, beginPoint), beginMargin);
                    beginPoint = closestPoint;
                }

                if (attachedEnd != null)
                {

                    var bondArea = new Region(bondPath);
                    // The end clip starts its line at the already clipped beginPoint, so the begin
                    // must be resolved before the end.
                    var closestPoint = GetClosestPoint(bondArea, attachedEnd, new Line(beginPoint, endPoint), endMargin);
                    endPoint = closestPoint;
                }
            }

            // The angle is measured again from the clipped points, and the margin offsets and the
            // multiple-bond builders use this value.
            bondAngle = GeometricOperations.Angle(beginPoint, endPoint);

            // Each margin is capped at a quarter of the clipped length; for example, a length of
            // 12 caps both margins at 3, so margins of 4 and 2 become 3 and 2.
            var maxMargin = GeometricOperations.Distance(beginPoint, endPoint) * MAX_MARGIN_WIDTH_PERCENTAGE;
            if (beginMargin > maxMargin) beginMargin = maxMargin;
            if (endMargin > maxMargin) endMargin = maxMargin;

            // The margin is applied only when the positioned point differs from the current
            // center, that is, when a label moved or clipped this end. An end that stayed put
            // keeps its center and corners with no margin.
            if (!beginPoint.Equals(pointBeginCenter))
            {
                pointBeginCenter = beginPoint;
                if (joinResultBegin != null)
                {
                    // With join results the corners are rebuilt perpendicular to the new angle at
                    // half the begin width, then pushed along the bond by the same margin as the
                    // center so all three stay in line.
                    pointBeginLeft = GeometricOperations.Offset(pointBeginCenter, bondAngle + (Math.PI / 2), GetBeginWidth(bond) / 2);
                    pointBeginRight = GeometricOperations.Offset(pointBeginCenter, bondAngle - (Math.PI / 2), GetBeginWidth(bond) / 2);

                    pointBeginLeft = GeometricOperations.Offset(pointBeginLeft, bondAngle, beginMargin);
                    pointBeginRight = GeometricOperations.Offset(pointBeginRight, bondAngle, beginMargin);
                }
                pointBeginCenter = GeometricOperations.Offset(pointBeginCenter, bondAngle, beginMargin);
            }
            bondBegin.X = pointBeginCenter.X;

            // The end mirrors the begin, but its left corner is on the −90° side and every shift
            // goes backwards along the angle, toward the begin.
            if (!endPoint.Equals(pointEndCenter))
            {
                pointEndCenter = endPoint;

                if (joinResultEnd != null)
                {
                    pointEndLeft = GeometricOperations.Offset(pointEndCenter, bondAngle - (Math.PI / 2), GetEndWidth(bond) / 2);
                    pointEndRight = GeometricOperations.Offset(pointEndCenter, bondAngle + (Math.PI / 2), GetEndWidth(bond) / 2);

                    pointEndLeft = GeometricOperations.Offset(pointEndLeft, bondAngle, -endMargin);
                    pointEndRight = GeometricOperations.Offset(pointEndRight, bondAngle, -endMargin);
                }
                pointEndCenter = GeometricOperations.Offset(pointEndCenter, bondAngle, -endMargin);
            }
        }

        /// <summary>
        /// Total width across all lines of a multiple bond: each line is LineWidth wide and the
        /// gaps between them are bondSpacing. For example, order 3 with LineWidth 1 and bondSpacing
        /// 2 gives 1 × 3 + 2 × 2 = 7. Double.Parse throws on the dative order, so callers must
        /// exclude it first.
        /// </summary>
        private double GetBondWidth(ParsedElement bond)
        {
            double bondWidth = 0;
            double scale = Double.Parse(bondOrder);
            // The 1.5 order is counted as two lines, so it gets the same width as order 2.
            if (bondOrder.Equals(DOUBLE_DASHED_BOND_ORDER)) scale = 2;
            bondWidth = Double.Parse(bond.GetAttribute("LineWidth")) * scale + bondSpacing * (scale - 1);
            return bondWidth;
        }

        /// <summary>
        /// Clears the per-bond state before the base cleanup, so values from one bond cannot carry
        /// into the next. bondBegin, bondEnd and bondAngle are not cleared here; Configure and
        /// InitializeBondJoinPoints assign them again.
        /// </summary>
        protected override void Cleanup()
        {
            x1 = 0;
            y1 = 0;
            x2 = 0;
            y2 = 0;
            bondSpacing = 0;
            bondOrder = null;
            attachmentPointOffsetBegin = 0;
            attachmentPointOffsetEnd = 0;
            pointBeginLeft = null;
            pointBeginCenter = null;
            pointBeginRight = null;
            pointEndLeft = null;
            pointEndCenter = null;
            pointEndRight = null;
            doublePosition = -1;
            base.Cleanup();
        }

        /// <summary>
        /// Mirror of GetBeginTextClosestPoint for the label at node E. It keeps the character at
        /// EndAttach, picks the label perimeter point nearest the raw begin (X1, Y1), and returns
        /// where the perpendicular through that point crosses the raw bond line, or null.
        /// </summary>
        protected Point GetEndTextClosestPoint() {

            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            var bond = Element;

            Point closestPoint = null;

            if (bond.HasAttribute("B") && bond.HasAttribute("E"))
            {
                var attachedText = cdxmlenv.GetAttachedText(Element.GetAttribute("E"));

                var bondAngle = GeometricOperations.Angle(X1, Y1, X2, Y2);
                var angle = bondAngle + (Math.PI / 2);

                if (attachedText != null && attachedText.HasAttribute("P"))
                {
                    attachedText = attachedText.Copy();
                    var start = 0;
                    if (bond.HasAttribute("EndAttach"))
                    {
                        start = int.Parse(bond.GetAttribute("EndAttach"));
                    }
                    var text = attachedText.Value;
                    if (text.Length > 0) attachedText.Value = text.Substring(start, 1);

                    var beginPoint = cdxmlenv.RelocateText(attachedText);

                    attachedText.AddAttribute("P", beginPoint.X + " " + beginPoint.Y);

                    var endPoint = GetClosestPoint(new Point(X1, Y1), attachedText);
                    var endPointNext = GeometricOperations.Offset(endPoint.X, endPoint.Y, angle, 1);

                    closestPoint = GeometricOperations.Intersection(endPoint, endPointNext, new Point(x1, y1), new Point(x2, y2));
                }
            }
            return closestPoint;
        }

        /// <summary>
        /// Walks a right-justified label backwards from its last character to find the anchor of
        /// the attach character. textIndex counts down from the label size, and each step subtracts
        /// that character's advance from x. The walk stops when textIndex reaches the target: -1
        /// becomes the full size (no movement), 0 becomes 1, and any other index n becomes n + 1.
        /// Above-aligned labels walk their lines in reverse order.
        /// </summary>
        private Point RecalculatePositionWithRightAlignment(CompositeTextConfiguration attached, Point position, int attachedIndex, bool above)
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            var x = position.X;
            var y = position.Y;
            List<TextConfiguration> lines = new List<TextConfiguration>();
            lines.AddRange(attached.Lines);
            if (above) lines.Reverse();
            // For a one-line, two-character label with index 0 the target is 1. The walk subtracts
            // the advance of the last character once and stops, so x ends one character width left
            // of the anchor.
            if (attachedIndex == -1)
            {
                attachedIndex = attached.GetSize();
            }
            else
            {
                if (attachedIndex == 0)
                {
                    attachedIndex = 1;
                }
                else
                {
                    attachedIndex++;
                }
            }
            // Fonts are looked up per part by the part's index as a string, so advances follow
            // each part's own font.
            var textIndex = attached.GetSize();
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                if (textIndex == attachedIndex)
                {
                    break;
                }
                for (int j = line.Parts.Count - 1; j >= 0; j--)
                {
                    if (textIndex == attachedIndex)
                    {
                        break;
                    }
                    var part = line.Parts[j];
                    var font = line.GetFont(j.ToString());
                    var color = line.GetColor(j.ToString());
                    for (int k = part.Length; k > 0; k--)
                    {
                        if (textIndex == attachedIndex)
                        {
                            break;
                        }
                        var character = part.Substring(k - 1, 1);
                        x -= cdxmlenv.GetAdvance(font,character);
                        textIndex--;
                    }
                }
                // After a line, y steps by one LineHeight (up when above-aligned, down otherwise)
                // and x returns to the anchor. This happens only when the count has reached the
                // target and more lines follow; a one-line label never changes y.
                if (textIndex <= attachedIndex && i < attached.Lines.Count - 1)
                {
                    if (above)
                    {
                        y -= attached.LineHeight;
                    }
                    else
                    {
                        y += attached.LineHeight;
                    }
                    x = position.X;
                }
            }
            return new Point(x, y);
        }
        /// <summary>
        /// Left-justified counterpart: textIndex counts up from 0 and each character's advance is
        /// added to x until the count equals the attach index. An index of -1 becomes 0, which
        /// leaves the anchor unchanged. For example, index 1 on a two-character label moves x right
        /// by the first character's advance.
        /// </summary>
        private Point RecalculatePositionWithLeftAlignment(CompositeTextConfiguration attached, Point position, int attachedIndex, bool above)
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            var x = position.X;
            var y = position.Y;
            List<TextConfiguration> lines = new List<TextConfiguration>();
            lines.AddRange(attached.Lines);
            if (above) lines.Reverse();
            if (attachedIndex == -1)
            {
                attachedIndex = 0;
            }
            var textIndex = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                if (textIndex == attachedIndex)
                {
                    break;
                }
                for (int j = 0; j < line.Parts.Count; j++)
                {
                    if (textIndex == attachedIndex)
                    {
                        break;
                    }
                    var part = line.Parts[j];
                    var font = line.GetFont(j.ToString());
                    var color = line.GetColor(j.ToString());
                    for (int k = 0; k < part.Length; k++)
                    {
                        if (textIndex == attachedIndex)
                        {
                            break;
                        }
                        var character = part.Substring(k, 1);
                        x += cdxmlenv.GetAdvance(font, character);
                        textIndex++;
                    }
                }
                // The line step uses the same rule as the right-aligned walk: y moves by
                // LineHeight and x resets only once the count is at or below the target and more
                // lines remain.
                if (textIndex <= attachedIndex && i < attached.Lines.Count - 1)
                {
                    if (above)
                    {
                        y -= attached.LineHeight;
                    }
                    else
                    {
                        y += attached.LineHeight;
                    }
                    x = position.X;
                }
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Moves the begin center to the attach character of the begin label. With no label, or
        /// with a label that is neither left- nor right-justified, the current center is returned
        /// unchanged.
        /// </summary>
        protected Point RecalculateBeginPosition(int attachedIndex)
        {
            var pointBegin = pointBeginCenter;
            var attached = GetBeginAttached(Element);
            if (attached != null)
            {
                // Above-aligned labels reverse their line order and step upward between lines in
                // the position helpers.
                var above = attached.Alignment == TextConfiguration.theAboveAlignment;
                if (attached.Justification == TextConfiguration.theLeftJustification)
                {
                    pointBegin = RecalculatePositionWithLeftAlignment(attached, pointBeginCenter, attachedIndex, above);
                }
                else if (attached.Justification == TextConfiguration.theRightJustification)
                {
                    pointBegin = RecalculatePositionWithRightAlignment(attached, pointBeginCenter, attachedIndex, above);
                }
            }
            return pointBegin;
        }

        /// <summary>
        /// End counterpart of RecalculateBeginPosition, starting from pointEndCenter and the label
        /// at node E.
        /// </summary>
        protected Point RecalculateEndPosition(int attachedIndex)
        {
            var pointEnd = pointEndCenter;
            var attached = GetEndAttached(Element);
            if (attached != null)
            {
                var above = attached.Alignment == TextConfiguration.theAboveAlignment;
                if (attached.Justification == TextConfiguration.theLeftJustification)
                {
                    pointEnd = RecalculatePositionWithLeftAlignment(attached, pointEndCenter, attachedIndex, above);
                }
                else if (attached.Justification == TextConfiguration.theRightJustification)
                {
                    pointEnd = RecalculatePositionWithRightAlignment(attached, pointEndCenter, attachedIndex, above);
                }
            }
            return pointEnd;
        }

        /// <summary>
        /// Fallback when the bond outline and the label do not meet: the result lies on the line
        /// from begin to end, moved back from end toward begin by the margin. An axis-aligned bond
        /// is moved by the margin itself and any other bond by 1.5 times the margin; for example, a
        /// margin of 2 gives 2 for a horizontal bond and 3 for a slanted one.
        /// </summary>
        private Point CalculateDefaultClosestPoint(Point begin, Point end, double margin)
        {
            var bondAngle = GeometricOperations.Angle(begin, end);
            Point closestPoint = null;
            // The tests compare floating-point remainders with exact zero, so only angles that
            // come out as exact multiples of π/2, such as 0, take the shorter margin.
            if (bondAngle % Math.PI == 0 || bondAngle % (Math.PI / 2) == 0)
            {
                closestPoint = GeometricOperations.Offset(end, bondAngle, -margin);
            }
            else
            {
                closestPoint = GeometricOperations.Offset(end, bondAngle, (-margin * 1.5));
            }
            return closestPoint;
        }

        /// <summary>
        /// Returns the composite text configuration of the label attached at the begin node, or
        /// null when there is no B attribute or no label. The attribute check is made on the
        /// parameter, while the node id is read from the current Element.
        /// </summary>
        public CompositeTextConfiguration GetBeginAttached(ParsedElement bond)
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            CompositeTextConfiguration attachedText = null;
            if (bond.HasAttribute("B"))
            {
                String nodeId = Element.GetAttribute("B");
                var attachedElement = cdxmlenv.GetAttachedText(nodeId);
                if (attachedElement != null)
                {
                    attachedText = cdxmlenv.getCompositeTextConfiguration(attachedElement.Id);
                }
            }
            return attachedText;
        }
        /// <summary>
        /// End counterpart of GetBeginAttached, using node E.
        /// </summary>
        public CompositeTextConfiguration GetEndAttached(ParsedElement bond)
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            CompositeTextConfiguration attachedText = null;
            if (bond.HasAttribute("E"))
            {
                String nodeId = Element.GetAttribute("E");
                var attachedElement = cdxmlenv.GetAttachedText(nodeId);
                if (attachedElement != null)
                {
                    attachedText = cdxmlenv.getCompositeTextConfiguration(attachedElement.Id);
                }
            }
            return attachedText;
        }

        /// <summary>
        /// Width of a bond at its begin end, chosen by Display. Bold, Hash and Wavy use BoldWidth.
        /// WedgeEnd, WedgedHashEnd and HollowWedgeEnd use 1.5 × BoldWidth, and the *Begin wedge
        /// variants and any other style use LineWidth. The result is 0 when Display, LineWidth or
        /// BoldWidth is missing. For example, BoldWidth 2 gives 3 at the begin of a WedgeEnd bond.
        /// </summary>
        public static double GetBeginWidth(ParsedElement bond)
        {
            double width;
            if (bond.HasAttribute("Display") && bond.HasAttribute("LineWidth") && bond.HasAttribute("BoldWidth"))
            {
                var display = bond.GetAttribute("Display");
                double lineWidth = Double.Parse(bond.GetAttribute("LineWidth"));
                double boldWidth = Double.Parse(bond.GetAttribute("BoldWidth"));
                double wedgeWidth = boldWidth * 1.5;
                if (display == null)
                {
                    width = lineWidth;
                }
                else if (display.Equals("Bold"))
                {
                    width = boldWidth;
                }
                else if (display.Equals("WedgeBegin"))
                {
                    width = lineWidth;
                }
                else if (display.Equals("WedgeEnd"))
                {
                    width = wedgeWidth;
                }
                else if (display.Equals("WedgedHashBegin"))
                {
                    width = lineWidth;
                }
                else if (display.Equals("WedgedHashEnd"))
                {
                    width = wedgeWidth;
                }
                else if (display.Equals("Hash"))
                {
                    width = boldWidth;
                }
                else if (display.Equals("HollowWedgeBegin"))
                {
                    width = lineWidth;
                }
                else if (display.Equals("HollowWedgeEnd"))
                {
                    width = wedgeWidth;
                }
                else if (display.Equals("Wavy"))
                {
                    width = boldWidth;
                }
                else
                {
                    width = lineWidth;
                }
            }
            else
            {
                width = 0;
            }
            return width;
        }
        /// <summary>
        /// Same table as GetBeginWidth with the wedge cases swapped: the *Begin variants get 1.5 ×
        /// BoldWidth here and the *End variants get LineWidth, so each wedge has one narrow end and
        /// one wide end.
        /// </summary>
        public static double GetEndWidth(ParsedElement bond)
        {
            double width;
            if (bond.HasAttribute("Display") && bond.HasAttribute("LineWidth") && bond.HasAttribute("BoldWidth"))
            {
                var display = bond.GetAttribute("Display");
                double lineWidth = Double.Parse(bond.GetAttribute("LineWidth"));
                double boldWidth = Double.Parse(bond.GetAttribute("BoldWidth"));
                double wedgeWidth = boldWidth * 1.5;
                if (display == null)
                {
                    width = lineWidth;
                }
                else if (display.Equals("Bold"))
                {
                    width = boldWidth;
                }
                else if (display.Equals("WedgeBegin"))
                {
                    width = wedgeWidth;
                }
                else if (display.Equals("WedgeEnd"))
                {
                    width = lineWidth;
                }
                else if (display.Equals("WedgedHashBegin"))
                {
                    width = wedgeWidth;
                }
                else if (display.Equals("WedgedHashEnd"))
                {
                    width = lineWidth;
                }
                else if (display.Equals("Hash"))
                {
                    width = boldWidth;
                }
                else if (display.Equals("HollowWedgeBegin"))
                {
                    width = wedgeWidth;
                }
                else if (display.Equals("HollowWedgeEnd"))
                {
                    width = lineWidth;
                }
                else if (display.Equals("Wavy"))
                {
                    width = boldWidth;
                }
                else
                {
                    width = lineWidth;
                }
            }
            else
            {
                width = 0;
            }
            return width;
        }

        /// <summary>
        /// Miters the begin of thisBondLine against a neighbouring bond by intersecting both of its
        /// edges with the neighbour's right edge. Returns the right point then the left point,
        /// which is the order the polygon builders in DoubleBondProcess expect.
        /// </summary>
        private Point[] CalculateMiteredEndPoints(GeometricLine thisBondLine, GeometricLine bondLine)
        {
            var beginLeftIntersection = GeometricOperations.Intersection(thisBondLine.LeftBegin, thisBondLine.LeftEnd, bondLine.RightBegin, bondLine.RightEnd);
            var beginRightIntersection = GeometricOperations.Intersection(thisBondLine.RightBegin, thisBondLine.RightEnd, bondLine.RightBegin, bondLine.RightEnd);
            // lineWidth here is the length of the neighbour's right edge, not a stroke width; the
            // tests below compare each intersection's distance from that edge's begin with this
            // length.
            var lineWidth = GeometricOperations.Distance(bondLine.RightEnd, bondLine.RightBegin);

            var distLeftIntRightBegin = lineWidth - GeometricOperations.Distance(beginLeftIntersection, bondLine.RightBegin);
            var distRightIntRightBegin = lineWidth - GeometricOperations.Distance(beginRightIntersection, bondLine.RightBegin);

            var returnValue = new Point[2];
            // The intersections are used only when both lie farther from the neighbour's right
            // begin than the edge is long. Otherwise the unmitered begin corners of thisBondLine
            // are returned.
            if (distLeftIntRightBegin < 0 && distRightIntRightBegin < 0)
            {
                returnValue[0] = new Point(beginRightIntersection.X, beginRightIntersection.Y);
                returnValue[1] = new Point(beginLeftIntersection.X, beginLeftIntersection.Y);
            }
            else
            {
                returnValue[0] = new Point(thisBondLine.RightBegin.X, thisBondLine.RightBegin.Y);
                returnValue[1] = new Point(thisBondLine.LeftBegin.X, thisBondLine.LeftBegin.Y);
            }
            return returnValue;
        }

        /// <summary>
        /// Builds the extra line or lines of a double bond and returns null when the element has no
        /// B attribute. For a right or left position it builds one line offset to that side and
        /// trimmed against the appendages. For a centered bond it builds the lines on both sides of
        /// the positioned center line.
        /// </summary>
        protected List<IShapeBuilderConfiguration> DoubleBondProcess()
        {
            List<IShapeBuilderConfiguration> configurations;
            var bond = Element;
            if (bond.HasAttribute("B"))
            {
                configurations = new List<IShapeBuilderConfiguration>();
                // The perpendicular direction points to the +90° side for a left position and is
                // turned by π for a right position below.
                var angle = bondAngle + (Math.PI / 2);
                var offset = CalculateBondSpacing(BondSpacing, bondBegin.X, bondBegin.Y,
                    bondEnd.X, bondEnd.Y);

                // The side decision uses doublePosition from Configure, so the order must have
                // been 2 or 1.5 for it to be meaningful.
                if (doublePosition != CENTER_DOUBLE_POSITION)
                {
                    if (doublePosition == RIGHT_DOUBLE_POSITION) angle += Math.PI;

                    var bX1 = pointBeginCenter.X;
                    var bY1 = pointBeginCenter.Y;
                    var eX2 = pointEndCenter.X;
                    var eY2 = pointEndCenter.Y;

                    var newBondBegin = GeometricOperations.Offset(bX1, bY1, angle, offset);
                    var newBondEnd = GeometricOperations.Offset(eX2, eY2, angle, offset);

                    // Each end of the offset line is moved to its intersection with a parallel of
                    // a neighbouring appendage at the same offset distance. A null result leaves
                    // that end where it was.
                    var bPoint = CalculateOffsetBeginDoubleBonds(newBondBegin, newBondEnd, offset);
                    var ePoint = CalculateOffsetEndDoubleBonds(newBondBegin, newBondEnd, offset);

                    if (bPoint != null) newBondBegin = bPoint;
                    if (ePoint != null) newBondEnd = ePoint;

                    // newLength is the length of the trimmed offset line and feeds the dash count
                    // below.
                    var newLength = GeometricOperations.Distance(newBondBegin.X, newBondBegin.Y, newBondEnd.X, newBondEnd.Y);

                    // A dashed second display gets solid caps one HashSpacing long at each end
                    // with dashes between them; any other display gets one solid segment.
                    if (bond.HasAttribute("Display2"))
                    {
                        var display2 = bond.GetAttribute("Display2");
                        if (display2 != null && display2.Equals("Dash"))
                        {
                            var dashBondBegin = GeometricOperations.Offset(newBondBegin.X, newBondBegin.Y, bondAngle, HashSpacing);
                            var dashBondEnd = GeometricOperations.Offset(newBondEnd.X, newBondEnd.Y, bondAngle, -HashSpacing);

                            var firstLine = new SegmentConfiguration(newBondBegin, dashBondBegin);
                            firstLine.StrokeWidth = LineWidth;
                            configurations.Add(firstLine);

                            // Dash count example: with newLength 20 and HashSpacing 2, the length
                            // becomes 20 − 4 + 2 = 18. size becomes (int)((18 − 2) / 2 / 2) = 4,
                            // and since 18 / 4 × 2 = 9 is at least (18 − 2) / 2 = 8, size becomes
                            // 5. CalculateDashSegment then draws size − 1 = 4 dashes.
                            newLength = newLength - (HashSpacing * 2) + HashSpacing;
                            var size = (int)((newLength - HashSpacing) / 2 / HashSpacing);
                            if (newLength / size * HashSpacing >= (newLength - HashSpacing) / 2) size = size + 1;

                            // Dash positions are measured from half a HashSpacing past the begin
                            // of the offset line.
                            var dashBegin = GeometricOperations.Offset(newBondBegin.X, newBondBegin.Y, bondAngle, HashSpacing / 2);
                            foreach (IShapeBuilderConfiguration dash in CalculateDashSegment(dashBegin, bondAngle, newLength, size))
                            {
                                configurations.Add(dash);
                            }

                            var lastLine = new SegmentConfiguration(dashBondEnd, newBondEnd);
                            lastLine.StrokeWidth = LineWidth;
                            configurations.Add(lastLine);
                        }
                        else
                        {
                            var bondShape = new SegmentConfiguration(newBondBegin, newBondEnd);
                            bondShape.StrokeWidth = LineWidth;
                            configurations.Add(bondShape);
                        }
                    }
                    else
                    {
                        var bondShape = new SegmentConfiguration(newBondBegin, newBondEnd);
                        bondShape.StrokeWidth = LineWidth;
                        configurations.Add(bondShape);
                    }
                }
                else
                {
                    // A centered bond inspects the neighbours at both ends: the first array holds
                    // the begin node's appendages and the second the end node's, each ordered left
                    // then right.
                    var appendagesLeft = FindAppendages(Element, true);
                    var appendagesRight = FindAppendages(Element, false);

                    var bX1 = pointBeginCenter.X;
                    var bY1 = pointBeginCenter.Y;
                    var eX2 = pointEndCenter.X;
                    var eY2 = pointEndCenter.Y;

                    var display = bond.GetAttribute("Display");
                    var display2 = bond.GetAttribute("Display2");
                    // Order 2, or 1.5 with a dashed Display2, adds a line on the −offset side.
                    // That line is dashed when Display is Dash and solid when Display is Solid
                    // (case-insensitive); any other Display adds nothing here. BuildDashedBondLine
                    // and BuildSolidBondLine halve the offset, so the line lies offset/2 from the
                    // center.
                    if (Order.Equals("2") || (Order.Equals(DOUBLE_DASHED_BOND_ORDER) && bond.HasAttribute("Display2")
                        && display2 != null && StringUtils.EqualsIgnoreCase(display2, "Dash")))
                    {
                        if (display != null && StringUtils.EqualsIgnoreCase(display, "Dash"))
                        {
                            BuildDashedBondLine(bX1, bY1, eX2, eY2, bondAngle, -offset, configurations);
                        }
                        else if (display != null && StringUtils.EqualsIgnoreCase(display, "Solid"))
                        {
                            BuildSolidBondLine(bX1, bY1, eX2, eY2, bondAngle, -offset, configurations);
                        }
                    }
                    // A dashed Display2 puts a dashed line on the +offset/2 side. Otherwise the
                    // branch below builds both lines around the center, as plain segments or, when
                    // neighbours exist, as mitered filled polygons.
                    if (bond.HasAttribute("Display2") && display2 != null && StringUtils.EqualsIgnoreCase(display2, "Dash"))
                    {
                        BuildDashedBondLine(bX1, bY1, eX2, eY2, bondAngle, offset, configurations);
                    }
                    else
                    {

                        // Each line starts half the spacing from the center. A Bold display widens
                        // the second line to BoldWidth and moves both lines toward the first
                        // line's side by a quarter of the width difference. For example, BoldWidth
                        // 4, lineWidth 1 and offset 6 give a shift of 0.75, so distance1 is 3.75
                        // and distance2 is 2.25.
                        double distance1 = offset / 2;
                        double distance2 = offset / 2;

                        double width2;

                        if (display != null && display.Equals("Bold"))
                        {
                            width2 = boldWidth;
                            var boldOffset = (boldWidth / 2 - lineWidth / 2) / 2;
                            distance1 = distance1 + boldOffset;
                            distance2 = distance2 - boldOffset;
                        }
                        else
                        {
                            width2 = lineWidth;
                        }

                        // With no neighbouring bonds at either end, the two lines are plain
                        // stroked segments, the first at LineWidth and the second at width2.
                        if (appendagesLeft[0] == null && appendagesLeft[1] == null && appendagesRight[0] == null
                            && appendagesRight[1] == null)
                        {
                            var newBondBegin = GeometricOperations.Offset(bX1, bY1, angle, distance1);
                            var newBondEnd = GeometricOperations.Offset(eX2, eY2, angle, distance1);
                            var firstLine = new SegmentConfiguration(newBondBegin, newBondEnd);

                            newBondBegin = GeometricOperations.Offset(bX1, bY1, angle, -distance2);
                            newBondEnd = GeometricOperations.Offset(eX2, eY2, angle, -distance2);
                            var secondLine = new SegmentConfiguration(newBondBegin, newBondEnd);

                            firstLine.StrokeWidth = LineWidth;
                            secondLine.StrokeWidth = width2;

                            configurations.Add(firstLine);
                            configurations.Add(secondLine);
                        }
                        else
                        {
                            // With neighbours, each line becomes a GeometricLine with its stroke
                            // width so its corners can be mitered: "Left" lies on the +90° side
                            // and "Right" on the −90° side.
                            var beginLeft = new GeometricLine(Element.Id + "Left",
                                GeometricOperations.Offset(new Point(bX1, bY1), GeometricOperations.AddAngle(bondAngle, Math.PI / 2), distance1),
                                GeometricOperations.Offset(new Point(eX2, eY2), GeometricOperations.AddAngle(bondAngle, Math.PI / 2), distance1),
                                lineWidth);

                            var beginRight = new GeometricLine(Element.Id + "Right",
                                GeometricOperations.Offset(new Point(bX1, bY1), GeometricOperations.AddAngle(bondAngle, -Math.PI / 2), distance2),
                                GeometricOperations.Offset(new Point(eX2, eY2), GeometricOperations.AddAngle(bondAngle, -Math.PI / 2), distance2),
                                width2);

                            List<Point> pointsLeft = new List<Point>();
                            List<Point> pointsRight = new List<Point>();
                            var beginAttachedLeft = GetBeginAttached(bond);
                            var beginAttachedRight = GetEndAttached(bond);

                            // The begin-left appendage miters the begin of the left line unless a
                            // label is attached at the begin node; otherwise the unmitered begin
                            // corners are used.
                            if (appendagesLeft[0] != null && beginAttachedLeft == null)
                            {
                                var line = ParseCoords(appendagesLeft[0]);
                                Point p1, p2;
                                // p1 is set to the appendage's B point when its B node equals this
                                // bond's B, and the pair is swapped otherwise.
                                if (appendagesLeft[0].GetAttribute("B").Equals(Element.GetAttribute("B")))
                                {
                                    p1 = new Point(line.Begin.X, line.Begin.Y);
                                    p2 = new Point(line.End.X, line.End.Y);
                                }
                                else
                                {
                                    p2 = new Point(line.Begin.X, line.Begin.Y);
                                    p1 = new Point(line.End.X, line.End.Y);
                                }
                                var bondLine = new GeometricLine(appendagesLeft[0].Id, p1, p2, GetBeginWidth(appendagesLeft[0]), GetEndWidth(appendagesLeft[0]));
                                var points = CalculateMiteredEndPoints(beginLeft, bondLine);
                                pointsLeft.Add(points[0]);
                                pointsLeft.Add(points[1]);
                            }
                            else
                            {
                                pointsLeft.Add(new Point(beginLeft.RightBegin.X, beginLeft.RightBegin.Y));
                                pointsLeft.Add(new Point(beginLeft.LeftBegin.X, beginLeft.LeftBegin.Y));
                            }

                            // The end of the left line is mitered against appendagesRight[1] when
                            // no label is attached at the end node. The returned pair is added in
                            // reverse, so the left polygon runs begin-right, begin-left, end-left,
                            // end-right.
                            if (appendagesRight[1] != null && beginAttachedRight == null)
                            {
                                var line = ParseCoords(appendagesRight[1]);
                                Point p1, p2;
                                if (appendagesRight[1].GetAttribute("B").Equals(Element.GetAttribute("B")))
                                {
                                    p1 = new Point(line.Begin.X, line.Begin.Y);
                                    p2 = new Point(line.End.X, line.End.Y);
                                }
                                else
                                {
                                    p2 = new Point(line.Begin.X, line.Begin.Y);
                                    p1 = new Point(line.End.X, line.End.Y);
                                }
                                var bondLine = new GeometricLine(appendagesRight[1].Id, p1, p2,
                                    GetEndWidth(appendagesRight[1]),
                                    GetBeginWidth(appendagesRight[1]));
                                var points = CalculateMiteredEndPoints(beginLeft, bondLine);
                                pointsLeft.Add(points[1]);
                                pointsLeft.Add(points[0]);
                            }
                            else
                            {
                                pointsLeft.Add(new Point(beginLeft.LeftEnd.X, beginLeft.LeftEnd.Y));
                                pointsLeft.Add(new Point(beginLeft.RightEnd.X, beginLeft.RightEnd.Y));
                            }

                            // The right line is built the same way from appendagesLeft[1] at the
                            // begin and appendagesRight[0] at the end. Those neighbour lines are
                            // built with their points and widths in reverse order so their edges
                            // face the right line.
                            if (appendagesLeft[1] != null && beginAttachedLeft == null)
                            {
                                var line = ParseCoords(appendagesLeft[1]);
                                Point p1, p2;
                                if (appendagesLeft[1].GetAttribute("B").Equals(Element.GetAttribute("B")))
                                {
                                    p1 = new Point(line.Begin.X, line.Begin.Y);
                                    p2 = new Point(line.End.X, line.End.Y);
                                }
                                else
                                {
                                    p2 = new Point(line.Begin.X, line.Begin.Y);
                                    p1 = new Point(line.End.X, line.End.Y);
                                }

                                var bondLine = new GeometricLine(appendagesLeft[1].Id, p2, p1,
                                    GetEndWidth(appendagesLeft[1]), GetBeginWidth(appendagesLeft[1]));
                                var points = CalculateMiteredEndPoints(beginRight, bondLine);
                                pointsRight.Add(points[0]);
                                pointsRight.Add(points[1]);
                            }
                            else
                            {
                                pointsRight.Add(new Point(beginRight.RightBegin.X, beginRight.RightBegin.Y));
                                pointsRight.Add(new Point(beginRight.LeftBegin.X, beginRight.LeftBegin.Y));
                            }

                            if (appendagesRight[0] != null && beginAttachedRight == null)
                            {                                
                                var line = ParseCoords(appendagesRight[0]);
                                Point p1, p2;
                                if (appendagesRight[0].GetAttribute("B").Equals(Element.GetAttribute("B")))
                                {
                                    p1 = new Point(line.Begin.X, line.Begin.Y);
                                    p2 = new Point(line.End.X, line.End.Y);
                                }
                                else
                                {
                                    p2 = new Point(line.Begin.X, line.Begin.Y);
                                    p1 = new Point(line.End.X, line.End.Y);
                                }
                                var bondLine = new GeometricLine(appendagesRight[0].Id, p2, p1,
                                    GetBeginWidth(appendagesRight[0]), GetEndWidth(appendagesRight[0]));
                                var points = CalculateMiteredEndPoints(beginRight, bondLine);
                                pointsRight.Add(points[1]);
                                pointsRight.Add(points[0]);
                            }
                            else
                            {
                                pointsRight.Add(new Point(beginRight.LeftEnd.X, beginRight.LeftEnd.Y));
                                pointsRight.Add(new Point(beginRight.RightEnd.X, beginRight.RightEnd.Y));
                            }

                            // Each line is emitted as a closed, filled polygon in the bond colour
                            // rather than as a stroked segment, so the mitered corners keep their
                            // shape.
                            var left = new SplineConfiguration(pointsLeft, true);
                            left.IsFill = true;
                            left.Color = Color;
                            configurations.Add(left);

                            var right = new SplineConfiguration(pointsRight, true);
                            right.IsFill = true;
                            right.Color = Color;
                            configurations.Add(right);
                        }
                    }
                }
            }
            else
            {
                configurations = null;
            }
            return configurations;
        }

        /// <summary>
        /// Adds one dashed line at half the given offset from the center line. It has solid caps
        /// one HashSpacing long at each end and dashes between them, counted with the same rule as
        /// the offset dashed line in DoubleBondProcess; a negative offset places it on the −90°
        /// side.
        /// </summary>
        private void BuildDashedBondLine(double newX1, double newY1, double newX2, double newY2, double originalAngle, double offset, List<IShapeBuilderConfiguration> result)
        {
            var angle = originalAngle + (Math.PI / 2);
            var newBondBegin = GeometricOperations.Offset(newX1, newY1, angle, offset / 2);
            var newBondEnd = GeometricOperations.Offset(newX2, newY2, angle, offset / 2);

            var length = GeometricOperations.Distance(newBondBegin.X, newBondBegin.Y, newBondEnd.X, newBondEnd.Y);

            var dashBondBegin = GeometricOperations.Offset(newBondBegin.X, newBondBegin.Y, originalAngle, HashSpacing);
            var dashBondEnd = GeometricOperations.Offset(newBondEnd.X, newBondEnd.Y, originalAngle, -HashSpacing);

            var firstLine = new SegmentConfiguration(newBondBegin, dashBondBegin);
            firstLine.StrokeWidth = lineWidth;
            result.Add(firstLine);

            // For example, a length of 12 with HashSpacing 1 becomes 11, size starts at (int)((11
            // − 1) / 2 / 1) = 5, and 11 / 5 × 1 = 2.2 is below 5, so size stays 5 and four dashes
            // are drawn.
            length = length - (HashSpacing * 2) + HashSpacing;

            var size = (int)((length - HashSpacing) / 2 / HashSpacing);

            if (length / size * HashSpacing >= (length - HashSpacing) / 2) size = size + 1;

            var dashBegin = GeometricOperations.Offset(newBondBegin.X, newBondBegin.Y, originalAngle, HashSpacing / 2);
            foreach (IShapeBuilderConfiguration dash in CalculateDashSegment(dashBegin, originalAngle, length, size))
            {
                result.Add(dash);
            }

            var lastLine = new SegmentConfiguration(dashBondEnd, newBondEnd);
            lastLine.StrokeWidth = lineWidth;
            result.Add(lastLine);
        }

        /// <summary>
        /// Adds one solid segment, stroked at lineWidth, at half the given offset from the center
        /// line.
        /// </summary>
        private void BuildSolidBondLine(double newX1, double newY1, double newX2, double newY2, double originalAngle, double offset, List<IShapeBuilderConfiguration> result)
        {
            var angle = originalAngle + (Math.PI / 2);
            var newBondBegin = GeometricOperations.Offset(newX1, newY1, angle, offset / 2);
            var newBondEnd = GeometricOperations.Offset(newX2, newY2, angle, offset / 2);

            var bondShape = new SegmentConfiguration(newBondBegin, newBondEnd);
            bondShape.StrokeWidth = lineWidth;
            result.Add(bondShape);
        }

        /// <summary>
        /// Adds only the two outer lines of a triple bond, each one full spacing either side of the
        /// positioned center line; for example, a spacing of 3 puts them at +3 and −3.
        /// </summary>
        protected List<IShapeBuilderConfiguration> TripleBondProcess()
        {
            List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
            var angle = bondAngle + (Math.PI / 2);
            var offset = CalculateBondSpacing(BondSpacing, bondBegin.X, bondBegin.Y, bondEnd.X, bondEnd.Y);

            var bX1 = pointBeginCenter.X;
            var bY1 = pointBeginCenter.Y;
            var eX2 = pointEndCenter.X;
            var eY2 = pointEndCenter.Y;

            var newBondBegin = GeometricOperations.Offset(bX1, bY1, angle, offset);
            var newBondEnd = GeometricOperations.Offset(eX2, eY2, angle, offset);

            var configurationUp = new SegmentConfiguration(newBondBegin, newBondEnd);
            configurationUp.StrokeWidth = LineWidth;
            configurations.Add(configurationUp);

            // Turning the perpendicular by π puts the second line on the opposite side at the same
            // distance.
            var newBondBeginDown = GeometricOperations.Offset(bX1, bY1, angle + Math.PI, offset);
            var newBondEndDown = GeometricOperations.Offset(eX2, eY2, angle + Math.PI, offset);

            var configurationDown = new SegmentConfiguration(newBondBeginDown, newBondEndDown);
            configurationDown.StrokeWidth = LineWidth;
            configurations.Add(configurationDown);

            return configurations;
        }

        /// <summary>
        /// Adds the four lines of a quadruple bond. Each pass adds a line at offset/2 and another
        /// one full offset beyond it, then turns the direction by π for the second pass. With
        /// offset 2 the lines lie at +1, +3, −1 and −3 from the center.
        /// </summary>
        protected List<IShapeBuilderConfiguration> QuadrupleBondProcess()
        {
            List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
            var angle = bondAngle + (Math.PI / 2);
            var offset = CalculateBondSpacing(BondSpacing, bondBegin.X, bondBegin.Y, bondEnd.X, bondEnd.Y);

            for (int i = 0; i < 2; i++)
            {
                var newBondBeginI = GeometricOperations.Offset(pointBeginCenter.X,
                    pointBeginCenter.Y, angle, offset / 2);
                var newBondEndI = GeometricOperations.Offset(pointEndCenter.X,
                    pointEndCenter.Y, angle, offset / 2);
                var configurationI = new SegmentConfiguration(newBondBeginI, newBondEndI);
                configurationI.StrokeWidth = LineWidth;
                configurations.Add(configurationI);

                var newBondBeginDown = GeometricOperations.Offset(newBondBeginI.X, newBondBeginI.Y, angle, offset);
                var newBondEndDown = GeometricOperations.Offset(newBondEndI.X, newBondEndI.Y, angle, offset);
                var configurationDown = new SegmentConfiguration(newBondBeginDown, newBondEndDown);
                configurationDown.StrokeWidth = LineWidth;
                configurations.Add(configurationDown);
                // Turning by π makes the second pass mirror the first on the other side of the
                // center line.
                angle += Math.PI;
            }
            return configurations;
        }

        /// <summary>
        /// Returns the shift along this bond that lines up a crossing bond's overlap polygon with
        /// that bond's double-bond side. The shift is half the crossing bond's overlap width:
        /// positive for a right position, negative for a left one, and zero for a centered one.
        /// </summary>
        protected double CalculateDoublePositionOffset(ParsedElement crossBond, ParsedElement bond)
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            var offset = 0.0;
            var beginBondPoint = ParseCoords(bond).Begin;
            var endBondPoint = ParseCoords(bond).End;
            var beginCrossBond = ParseCoords(crossBond).Begin;
            var endCrossBond = ParseCoords(crossBond).End;
            // The crossing point of the two bonds' lines is measured against both ends of this
            // bond.
            var intersection = GeometricOperations.Intersection(beginBondPoint, endBondPoint, beginCrossBond, endCrossBond);
            var dist1 = GeometricOperations.Distance(intersection, endBondPoint);
            var dist2 = GeometricOperations.Distance(intersection, beginBondPoint);
            var distDiff = Math.Abs(dist2 - dist1) / 2.0;
            // A probe point is moved sideways from the crossing point, perpendicular to the
            // crossing bond, by half the difference of the two end distances; for example,
            // distances 7 and 3 move it by 2.
            var pointOnLeft = GeometricOperations.Offset(intersection,
                ParseCoords(crossBond).Angle + (Math.PI / 2), distDiff);

            dist1 = GeometricOperations.Distance(pointOnLeft, endBondPoint);
            dist2 = GeometricOperations.Distance(pointOnLeft, beginBondPoint);

            var diffFactor = 1.0;
            // The sign flips when the probe is closer to this bond's end than to its begin.
            if (dist2 > dist1) diffFactor = -1.0;

            // The side comes from CalculateDoublePosition on the crossing bond, so its explicit
            // DoublePosition attribute or neighbour analysis decides the sign.
            if (CalculateDoublePosition(crossBond) == RIGHT_DOUBLE_POSITION)
            {
                offset = cdxmlenv.CalculateOverlapBondWidth(crossBond, LineWidth) / 2;
            }
            else if (CalculateDoublePosition(crossBond) == LEFT_DOUBLE_POSITION)
            {
                offset = -cdxmlenv.CalculateOverlapBondWidth(crossBond, LineWidth) / 2;
            }
            offset *= diffFactor;
            return offset;
        }

        /// <summary>
        /// Builds six lines outlining a crossing bond's overlap area from the six join points the
        /// environment holds for it. The points are shifted along this bond by
        /// CalculateDoublePositionOffset, and the four outer points are then moved by half a line
        /// width. The result is both diagonals, then each outer point joined to the center point on
        /// its side.
        /// </summary>
        protected List<Line> CreateOverlapLines(ParsedElement crossBond)
        {

            var cdxmlenv = (CDXMLEnvironment)(object)Environment;

            var lines = new List<Line>();

            var overlapLeft1 = new Point(cdxmlenv.GetOverlapJoinPointLeft1(crossBond.Id));
            var overlapCenter1 = new Point(cdxmlenv.GetOverlapJoinPointCenter1(crossBond.Id));
            var overlapRight1 = new Point(cdxmlenv.GetOverlapJoinPointRight1(crossBond.Id));
            var overlapLeft2 = new Point(cdxmlenv.GetOverlapJoinPointLeft2(crossBond.Id));
            var overlapCenter2 = new Point(cdxmlenv.GetOverlapJoinPointCenter2(crossBond.Id));
            var overlapRight2 = new Point(cdxmlenv.GetOverlapJoinPointRight2(crossBond.Id));

            /* Translate using the double position */
            var offset = CalculateDoublePositionOffset(crossBond, Element);

            // All six points are shifted along bondAngle, so InitializeBondJoinPoints must have
            // run first.
            overlapLeft1 = GeometricOperations.Offset(overlapLeft1, bondAngle, offset);
            overlapCenter1 = GeometricOperations.Offset(overlapCenter1, bondAngle, offset);
            overlapRight1 = GeometricOperations.Offset(overlapRight1, bondAngle, offset);
            overlapLeft2 = GeometricOperations.Offset(overlapLeft2, bondAngle, offset);
            overlapCenter2 = GeometricOperations.Offset(overlapCenter2, bondAngle, offset);
            overlapRight2 = GeometricOperations.Offset(overlapRight2, bondAngle, offset);


            /* Reduces the thickness of the lines inside the overlaped polygon */
            var angle = GeometricOperations.Angle(overlapLeft1, overlapRight2);

            // left1 and right2 move half a line width to the +90° side of the left1-to-right2
            // direction, and right1 and left2 move to the −90° side.
            overlapLeft1 = GeometricOperations.Offset(overlapLeft1, angle + (Math.PI / 2), LineWidth / 2);
            overlapRight2 = GeometricOperations.Offset(overlapRight2, angle + (Math.PI / 2), LineWidth / 2);
            overlapRight1 = GeometricOperations.Offset(overlapRight1, angle - (Math.PI / 2), LineWidth / 2);
            overlapLeft2 = GeometricOperations.Offset(overlapLeft2, angle - (Math.PI / 2), LineWidth / 2);

            // Lines are added as the two diagonals, then left1 and right1 to center1, and left2
            // and right2 to center2.
            var center1To2 = new Line(overlapLeft1, overlapRight2);
            var center2To1 = new Line(overlapRight1, overlapLeft2);

            var center1ToCenter = new Line(overlapLeft1, overlapCenter1);
            var center2ToCenter = new Line(overlapRight1, overlapCenter1);

            var center2To1JoinCenter = new Line(overlapLeft2, overlapCenter2);
            var center1To2JoinCenter = new Line(overlapRight2, overlapCenter2);

            lines.Add(center1To2);
            lines.Add(center2To1);
            lines.Add(center1ToCenter);
            lines.Add(center2To1JoinCenter);
            lines.Add(center2ToCenter);
            lines.Add(center1To2JoinCenter);

            return lines;
        }

        /// <summary>
        /// Scans the perimeter points of the area built from the text element and returns a new
        /// Point at the one nearest beginPoint; on equal distances the first point found is kept.
        /// </summary>
        protected Point GetClosestPoint(Point beginPoint, ParsedElement textElement)
        {
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;

            var closestDistance = double.MaxValue;
            Point point = null;

            foreach (var p in cdxmlenv.GetPerimeterOfShape(cdxmlenv.CreateAreaFromText(textElement)))
            {
                var distance = GeometricOperations.Distance(beginPoint.X, beginPoint.Y, p.X, p.Y);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    point = p;
                }
            }

            return new Point(point);
        }

        /// <summary>
        /// Finds where the bond should stop at a label. Both the bond outline and the label area
        /// are scaled by BOUNDS_SCALE and intersected, the bounding box of the overlap is taken,
        /// and the bond line is intersected with that box's edges. The hit nearest bondLine.Begin
        /// is returned, and when there is none the result falls back to
        /// CalculateDefaultClosestPoint.
        /// </summary>
        protected Point GetClosestPoint(Region bondArea, CompositeTextConfiguration text, Line bondLine, double margin)
        {

            var cdxmlenv = (CDXMLEnvironment)(object)Environment;

            // A temporary Control supplies the Graphics object that GetBounds and IsEmpty need,
            // and both are disposed before the method returns.
            var window = new Control();
            var graphics = window.CreateGraphics();
            graphics.PageUnit = GraphicsUnit.Pixel;

            // The bond region is cloned before scaling, so the caller's region is not transformed.
            // IntersectBondWithBound divides by the same factor to return to drawing units.
            var bondBounds = bondArea.Clone();
            var matrix = new Matrix();
            matrix.Scale(BOUNDS_SCALE, BOUNDS_SCALE);
            bondBounds.Transform(matrix);

            var textArea = cdxmlenv.CreateAreaFromCompositeText(text);
            textArea.Transform(matrix);

            // Intersect changes the clone in place, so after this line bondBounds holds only the
            // part of the bond outline covered by the label.
            bondBounds.Intersect(textArea);
            var bounds = bondBounds.GetBounds(graphics);

            Point closestPoint = IntersectBondWithBound(bounds, bondLine);

            // An empty overlap gives an empty box with no edge hits, and then the margin-based
            // fallback point is used.
            if (closestPoint == null)
            {
                closestPoint = CalculateDefaultClosestPoint(bondLine.Begin, bondLine.End, margin);
            }

            var distanceLimit = GeometricOperations.Distance(closestPoint, bondLine.End);

            // When the found point lies within margin of the line's end, the search is repeated
            // against the label's bounding rectangle rather than its exact area. The new point is
            // used only if that overlap is not empty.
            if (distanceLimit <= margin)
            {
                bondBounds = bondArea.Clone();
                matrix = new Matrix();
                matrix.Scale(BOUNDS_SCALE, BOUNDS_SCALE);
                bondBounds.Transform(matrix);

                bondBounds.Intersect(textArea.GetBounds(graphics));
                if (!bondBounds.IsEmpty(graphics))
                {
                    closestPoint = IntersectBondWithBound(bondBounds.GetBounds(graphics), bondLine);
                }
            }

            graphics.Dispose();
            window.Dispose();

            return closestPoint;
        }

        /// <summary>
        /// Turns the scaled rectangle back into drawing units and builds its top, right, bottom and
        /// left edges. It returns the intersection with the bond segment nearest bondLine.Begin, or
        /// null when GeometricOperations.RealIntersection finds none.
        /// </summary>
        private Point IntersectBondWithBound(RectangleF bounds, Line bondLine)
        {
            Point closestPoint = null;
            List<Line> segments = new List<Line>();

            // Dividing by BOUNDS_SCALE undoes the scaling applied in GetClosestPoint.
            var end = new PointF(bounds.Right / BOUNDS_SCALE, bounds.Bottom / BOUNDS_SCALE);
            var begin = new PointF(bounds.Left / BOUNDS_SCALE, bounds.Top / BOUNDS_SCALE);

            segments.Add(new Line(new Point(begin.X, begin.Y), new Point(end.X, begin.Y)));
            segments.Add(new Line(new Point(end.X, begin.Y), new Point(end.X, end.Y)));
            segments.Add(new Line(new Point(end.X, end.Y), new Point(begin.X, end.Y)));
            segments.Add(new Line(new Point(begin.X, end.Y), new Point(begin.X, begin.Y)));

            // Starting from double.MaxValue, any first hit is accepted, and later hits replace it
            // only when strictly closer.
            var distance = double.MaxValue;
            foreach (var segment in segments)
            {
                var intersection = GeometricOperations.RealIntersection(segment.Begin, segment.End, bondLine.Begin, bondLine.End);
                if (intersection != null)
                {
                    var iDistance = GeometricOperations.Distance(bondLine.Begin, intersection);
                    if (iDistance < distance)
                    {
                        distance = iDistance;
                        closestPoint = intersection;
                    }
                }
            }
            return closestPoint;
        }

        /// <summary>
        /// Calculates the begin and end points of the dash segments of a dash line based on the pivot (first dash point) and the angle of the dash lines.
        /// </summary>
        /// <param name="newBeginPoint">The first dash line point.</param>
        /// <param name="angle">The angle of the dash line.</param>
        /// <param name="distance">The distance of the points pair.</param>
        /// <returns> A List of SplineConfigurations for the dash segments.</returns>
        protected List<SplineConfiguration> CalculateDashSegment(Point newBeginPoint, double angle,
            double distance, int size)
        {
            // distance / size is the dash pitch. Dash j, for j from 1 to size − 1, is a
            // lineWidth-wide rectangle HashSpacing long centered j pitches from the start, so size
            // − 1 dashes are produced and a size of 1 or less produces none. For example, distance
            // 18 and size 5 give a pitch of 3.6 and dashes centered at 3.6, 7.2, 10.8 and 14.4.
            var segments = new List<SplineConfiguration>();
            var segmentsLength = distance / size;
            var angleDashedPlus = angle + (Math.PI / 2);
            for (int j = 1; j < size; j++)
            {
                var newBeginPointLeft = GeometricOperations.Offset(newBeginPoint.X, newBeginPoint.Y, angle, segmentsLength * j - (HashSpacing / 2));
                var pointLeft = GeometricOperations.Offset(newBeginPointLeft, angleDashedPlus, lineWidth / 2);
                var pointRight = GeometricOperations.Offset(newBeginPointLeft, angleDashedPlus, -lineWidth / 2);

                var newBeginPointRight = GeometricOperations.Offset(newBeginPoint.X, newBeginPoint.Y, angle, segmentsLength * j + (HashSpacing / 2));
                var pointLeft2 = GeometricOperations.Offset(newBeginPointRight, angleDashedPlus, lineWidth / 2);
                var pointRight2 = GeometricOperations.Offset(newBeginPointRight, angleDashedPlus, -lineWidth / 2);

                List<Point> points = new List<Point>();
                points.Add(pointLeft);
                points.Add(pointLeft2);
                points.Add(pointRight2);
                points.Add(pointRight);
                segments.Add(new SplineConfiguration(points, true));
            }
            return segments;
        }

        /// <summary>
        /// A negative spacing is an absolute distance. A positive one is a percentage of the bond
        /// length with a floor of 2.5 line widths, and a Bold display adds half the width
        /// difference. For example, length 30, spacing 18 and lineWidth 1 give 30 × 18 / 100 = 5.4,
        /// which is above the floor of 2.5; with Bold and BoldWidth 4 it becomes 5.4 + 1.5 = 6.9.
        /// </summary>
        protected double CalculateBondSpacing(double bondSpacing, double x1, double y1, double x2, double y2)
        {
            var bondLength = GeometricOperations.Distance(x1, y1, x2, y2);
            double offset;
            if (bondSpacing < 0)
            {
                offset = Math.Abs(bondSpacing);
            }
            else
            {
                offset = (bondLength * bondSpacing) / 100;
                offset = Math.Max(offset, lineWidth * 5.0 / 2);
            }

            var bond = Element;
            if (bond.HasAttribute("Display"))
            {
                var display = bond.GetAttribute("Display");
                if (display.Equals("Bold"))
                {
                    offset += (boldWidth / 2 - lineWidth / 2);
                }
            }

            return offset;
        }

        public static Line ParseCoords(ParsedElement bond)
        {
            Line points;
            if (bond.HasAttribute("B") && bond.HasAttribute("E"))
            {
                var bbegin = bond.GetAttribute("B");
                var bend = bond.GetAttribute("E");

                // Static so it can parse neighbouring bonds as well: the coordinates are looked up
                // through the environment of the element passed in, not through this processor's
                // environment.
                var begin = CDXMLProcessor<E>.ParseCoords(((CDXMLEnvironment)bond.Environment).GetCoords(bbegin), null);

                var end = CDXMLProcessor<E>.ParseCoords(((CDXMLEnvironment)bond.Environment).GetCoords(bend), null);
                points = new Line(begin, end);
            }
            else
            {
                points = null;
            }

            return points;
        }

        /// <summary>
        /// In order for us to draw the right double bond the codec provides
        /// us with several rules. Foremost it is possible to explicitly define
        /// the position of the double bond in the file. If this is not the case
        /// we do our own calculations based on ring membership, the present of
        /// other bonds attached to the end atoms, etc.
        /// </summary>
        /// <param name="bond">the element containing the double bond to evaluate</param>
        /// <returns>0 if right, 1 if left, 2 if central</returns>
        public static int CalculateDoublePosition(ParsedElement bond)
        {
            // An explicit DoublePosition value other than Right, Left or Center leaves the default
            // 0, the right position.
            int returnValue = 0;

            if (bond.HasAttribute("DoublePosition"))
            {
                var doublePosition = bond.GetAttribute("DoublePosition");
                if (doublePosition != null)
                {
                    if (doublePosition.Equals("Right")) returnValue = RIGHT_DOUBLE_POSITION; else
                        if (doublePosition.Equals("Left")) returnValue = LEFT_DOUBLE_POSITION; else
                            if (doublePosition.Equals("Center")) returnValue = CENTER_DOUBLE_POSITION;
                }
            }
            else
            {
                CDXMLEnvironment env = (CDXMLEnvironment)bond.Environment;

                // Without an explicit value the side is derived from the bonds joined at both end
                // nodes.
                var bondsAttachedToBeginAtom = env.FindBeginJoinedBonds(bond);
                var bondsAttachedToEndAtom = env.FindEndJoinedBonds(bond);

                /* bonds entering a junction should be placed in the center */
                var begin = bond.GetAttribute("B");
                var end = bond.GetAttribute("E");

                // A double bond touching an allene node is always centered.
                if (env.IsAllene(begin) || env.IsAllene(end))
                {
                    returnValue = CENTER_DOUBLE_POSITION;
                }
                else
                {

                    // Despite their names, the first array holds the appendages at the begin node
                    // and the second those at the end node, each ordered left then right.
                    var appendagesBeginLeft = FindAppendages(bond, true);
                    var appendagesBeginRight = FindAppendages(bond, false);

                    // FindAppendages judges sides looking from its own end, so the end node's
                    // right appendage (index 1) is counted with the begin node's left one, and the
                    // end node's left one with the begin node's right one.
                    int numberOfAppendagesBeginLeft = 0;
                    int numberOfAppendagesBeginRight = 0;
                    if (appendagesBeginLeft[0] != null) numberOfAppendagesBeginLeft++;
                    if (appendagesBeginLeft[1] != null) numberOfAppendagesBeginRight++;

                    if (appendagesBeginRight[0] != null) numberOfAppendagesBeginRight++;
                    if (appendagesBeginRight[1] != null) numberOfAppendagesBeginLeft++;

                    // With all four appendages present, the far atoms of the two appendages on
                    // each side are compared by their double-bond counts. The side with more
                    // double bonds wins, and a tie is broken by joined-bond counts: more on the
                    // left gives left, and otherwise right.
                    if (appendagesBeginLeft[0] != null && appendagesBeginLeft[1] != null &&
                        appendagesBeginRight[0] != null && appendagesBeginRight[1] != null)
                    {

                        // For each appendage the far atom is its B node, unless B is the shared
                        // node, in which case it is E.
                        String beginLeftbeginOfSingleLeft =
                            appendagesBeginLeft[0].GetAttribute("B");
                        if (beginLeftbeginOfSingleLeft.Equals(begin))
                            beginLeftbeginOfSingleLeft =
                                appendagesBeginLeft[0].GetAttribute("E");

                        String endLeftbeginOfSingleRight =
                            appendagesBeginRight[1].GetAttribute("B");
                        if (endLeftbeginOfSingleRight.Equals(end))
                            endLeftbeginOfSingleRight =
                                appendagesBeginRight[1].GetAttribute("E");

                        String beginRightbeginOfSingleLeft =
                            appendagesBeginLeft[1].GetAttribute("B");
                        if (beginRightbeginOfSingleLeft.Equals(begin))
                            beginRightbeginOfSingleLeft =
                                appendagesBeginLeft[1].GetAttribute("E");

                        String endRightbeginOfSingleRight =
                            appendagesBeginRight[0].GetAttribute("B");
                        if (endRightbeginOfSingleRight.Equals(end))
                            endRightbeginOfSingleRight =
                                appendagesBeginRight[0].GetAttribute("E");


                        if (env.CountDoubleBonds(beginLeftbeginOfSingleLeft)
                            + env.CountDoubleBonds(endLeftbeginOfSingleRight)
                            >= env.CountDoubleBonds(beginRightbeginOfSingleLeft) +
                            env.CountDoubleBonds(endRightbeginOfSingleRight))
                        {
                            if (env.CountDoubleBonds(beginLeftbeginOfSingleLeft)
                                + env.CountDoubleBonds(endLeftbeginOfSingleRight)
                                <= env.CountDoubleBonds(beginRightbeginOfSingleLeft) +
                                env.CountDoubleBonds(endRightbeginOfSingleRight))
                            {
                                // Equal double-bond counts fall through to this tie-break, where
                                // an exact tie in joined bonds also gives the right position.
                                if (env.GetJoinedBonds(beginLeftbeginOfSingleLeft).Count +
                                    env.GetJoinedBonds(endLeftbeginOfSingleRight).Count
                                    > env.GetJoinedBonds(beginRightbeginOfSingleLeft).Count +
                                    env.GetJoinedBonds(endRightbeginOfSingleRight).Count)
                                {
                                    returnValue = LEFT_DOUBLE_POSITION;
                                }
                                else
                                {
                                    returnValue = RIGHT_DOUBLE_POSITION;
                                }
                            }
                            else
                            {
                                returnValue = LEFT_DOUBLE_POSITION;
                            }
                        }
                        else
                        {
                            returnValue = RIGHT_DOUBLE_POSITION;
                        }
                    }
                    else
                    {
                        // With fewer than four appendages, the side with more appendages wins.
                        if (numberOfAppendagesBeginLeft > numberOfAppendagesBeginRight)
                        {
                            returnValue = LEFT_DOUBLE_POSITION;
                        }
                        else if (numberOfAppendagesBeginLeft < numberOfAppendagesBeginRight)
                        {
                            returnValue = RIGHT_DOUBLE_POSITION;
                        }
                        else
                        {
                            String display = null;
                            String display2 = null;
                            if (bond.HasAttribute("Display")) display = bond.GetAttribute("Display");
                            if (bond.HasAttribute("Display2")) display2 = bond.GetAttribute("Display2");

                            /* the appendages are symmetric around the bond */
                            var symmetric = (appendagesBeginLeft[0] == null) == (appendagesBeginLeft[1] == null)
                                && (appendagesBeginRight[0] == null) == (appendagesBeginRight[1] == null)
                                && (appendagesBeginLeft[0] == null || appendagesBeginRight[0] == null);

                            // With equal appendage counts, symmetric means each end has either
                            // both appendages or none and not both ends have them. A symmetric
                            // bond is centered when Display is Dash, or when both displays are
                            // set, Display2 is not Dash and Display is not Bold. Otherwise it goes
                            // right only when both right appendages exist without either left one,
                            // and left in every other case.
                            if (symmetric && display != null && display.Equals("Dash"))
                            {
                                returnValue = CENTER_DOUBLE_POSITION;
                            }
                            else if (symmetric && display2 != null && !display2.Equals("Dash")
                                && display != null && !display.Equals("Bold"))
                            {
                                returnValue = CENTER_DOUBLE_POSITION;
                            }
                            else if (appendagesBeginLeft[1] != null && appendagesBeginRight[1] != null
                                && appendagesBeginLeft[0] == null && appendagesBeginRight[0] == null)
                            {
                                returnValue = RIGHT_DOUBLE_POSITION;
                            }
                            else
                            {
                                returnValue = LEFT_DOUBLE_POSITION;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// For one end of the bond, picks the joined bond on each side that makes the smallest
        /// angle with this bond. A candidate must have a cosine above the best found so far and at
        /// most cos 15°, so bonds lying almost along this bond are skipped. Index 0 holds the left
        /// side and index 1 the right, either of which may be null. The whole result is null when
        /// the bond lacks B or E.
        /// </summary>
        public static ParsedElement[] FindAppendages(ParsedElement bond, bool begin)
        {
            ParsedElement[] returnValue;
            if (bond.HasAttribute("B") && bond.HasAttribute("E"))
            {
                var env = (CDXMLEnvironment)bond.Environment;

                List<ParsedElement> bonds;

                if (begin)
                {
                    bonds = env.FindBeginJoinedBonds(bond);
                }
                else
                {
                    bonds = env.FindEndJoinedBonds(bond);
                }

                // nodeBegin is the shared node at the chosen end, and fromBond and toBond run from
                // that end to the other, so the angle and side are measured at the shared node.
                var nodeBegin = begin ? bond.GetAttribute("B") : bond.GetAttribute("E");

                var bondPoints = ParseCoords(bond);
                var fromBond = begin ? new Point(bondPoints.Begin.X, bondPoints.Begin.Y) :
                    new Point(bondPoints.End.X, bondPoints.End.Y);
                var toBond = begin ? new Point(bondPoints.End.X, bondPoints.End.Y) :
                    new Point(bondPoints.Begin.X, bondPoints.Begin.Y);

                // Each side keeps its own running best cosine, starting at COSINE_THRESHOLD_OUT.
                var cosTL = COSINE_THRESHOLD_OUT;
                var cosTR = COSINE_THRESHOLD_OUT;
                returnValue = new ParsedElement[2];

                // An end that attaches to a label character and has more than one joined bond
                // returns an empty pair without examining the bonds.
                if ((bond.HasAttribute("BeginAttach") && begin && bonds.Count > 1) ||
                    (bond.HasAttribute("EndAttach") && !begin && bonds.Count > 1))
                {
                    return returnValue;
                }

                foreach (var linkedBond in bonds)
                {
                    // The bond itself is skipped in case the joined list contains it.
                    if (linkedBond == bond) continue;

                    var bondPoints2 = ParseCoords(linkedBond);
                    Point otherBond = null;
                    // otherBond is the linked bond's atom that is not the shared node.
                    if (linkedBond.GetAttribute("B").Equals(nodeBegin))
                    {
                        otherBond = new Point(bondPoints2.End.X, bondPoints2.End.Y);
                    }
                    else
                    {
                        otherBond = new Point(bondPoints2.Begin.X, bondPoints2.Begin.Y);
                    }

                    var cos = GeometricOperations.Cosine(otherBond.X, otherBond.Y, fromBond.X, fromBond.Y, toBond.X, toBond.Y);
                    var orientation = GeometricOperations.Orientation(toBond.X, toBond.Y, fromBond.X, fromBond.Y, otherBond.X, otherBond.Y);

                    // A positive orientation of (far end, shared node, other atom) counts as the
                    // right side; zero or negative counts as left.
                    if (orientation > 0)
                    { // right
                        if (cos > cosTR && cos <= COSINE_THRESHOLD_IN)
                        {
                            returnValue[1] = linkedBond;
                            cosTR = cos;
                        }
                    }
                    else
                    { // left
                        if (cos > cosTL && cos <= COSINE_THRESHOLD_IN)
                        {
                            returnValue[0] = linkedBond;
                            cosTL = cos;
                        }
                    }
                }
            }
            else
            {
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Shorthand that examines the appendages at the begin node.
        /// </summary>
        protected Point CalculateOffsetBeginDoubleBonds(Point doubleBondBegin, Point doubleBondEnd, double offset)
        {
            return CalculateOffsetBeginDoubleBonds(doubleBondBegin, doubleBondEnd, offset, true);

        }
        /**
         * This method compares the two parallel lines calculated for the first bond one if the double bond.
         * Returns the shortest one.
         */
        protected Point CalculateOffsetBeginDoubleBonds(Point doubleBondBegin, Point doubleBondEnd, double offset, bool begin)
        {
            // For each appendage at the chosen end, both parallels of it at plus and minus offset
            // are intersected with the offset double-bond line, and the intersection nearer
            // doubleBondEnd is kept. Equal distances, including both intersections missing, leave
            // the earlier result. A point from appendage 1 replaces one from appendage 0, and the
            // result is null when no appendage yields a point.
            Point returnValue = null;
            ParsedElement[] appendages = FindAppendages(Element, begin);

            if (appendages[0] != null)
            {
                var line = ParseCoords(appendages[0]);
                Point p1, p2;
                // p1 is set to the appendage's B point when its B node equals this bond's B, and
                // the pair is swapped otherwise; this fixes the direction of the normal and so
                // which parallel is p3–p4.
                if (appendages[0].GetAttribute("B").Equals(Element.GetAttribute("B")))
                {
                    p1 = new Point(line.Begin.X, line.Begin.Y);
                    p2 = new Point(line.End.X, line.End.Y);
                }
                else
                {
                    p2 = new Point(line.Begin.X, line.Begin.Y);
                    p1 = new Point(line.End.X, line.End.Y);
                }

                var appendageAngle = GeometricOperations.Angle(p1, p2);
                var normalAngle = appendageAngle + (Math.PI / 2);
                var p3 = GeometricOperations.Offset(p1, normalAngle, -offset);
                var p4 = GeometricOperations.Offset(p2, normalAngle, -offset);
                var p5 = GeometricOperations.Offset(p1, normalAngle, offset);
                var p6 = GeometricOperations.Offset(p2, normalAngle, offset);

                var intersection1 = GeometricOperations.RealIntersection(p3, p4, doubleBondBegin, doubleBondEnd);
                var intersection2 = GeometricOperations.RealIntersection(p5, p6, doubleBondBegin, doubleBondEnd);

                // double.MaxValue stands for a missing intersection, so a single real hit always
                // wins over a missing one.
                double distance1 = double.MaxValue;
                double distance2 = double.MaxValue;

                if (intersection1 != null)
                {
                    distance1 = GeometricOperations.Distance(intersection1, doubleBondEnd);
                }

                if (intersection2 != null)
                {
                    distance2 = GeometricOperations.Distance(intersection2, doubleBondEnd);
                }

                // The intersection nearer doubleBondEnd is the one that shortens the offset line
                // more.
                if (distance1 < distance2)
                    returnValue = intersection1;
                else
                    if (distance1 > distance2) returnValue = intersection2;
            }

            if (appendages[1] != null)
            {
                var line = ParseCoords(appendages[1]);
                Point p1, p2;
                if (appendages[1].GetAttribute("B").Equals(Element.GetAttribute("B")))
                {
                    p1 = new Point(line.Begin.X, line.Begin.Y);
                    p2 = new Point(line.End.X, line.End.Y);
                }
                else
                {
                    p2 = new Point(line.Begin.X, line.Begin.Y);
                    p1 = new Point(line.End.X, line.End.Y);
                }

                var appendageAngle = GeometricOperations.Angle(p1, p2);
                var normalAngle = appendageAngle + (Math.PI / 2);
                var p3 = GeometricOperations.Offset(p1, normalAngle, -offset);
                var p4 = GeometricOperations.Offset(p2, normalAngle, -offset);
                var p5 = GeometricOperations.Offset(p1, normalAngle, offset);
                var p6 = GeometricOperations.Offset(p2, normalAngle, offset);

                var intersection1 = GeometricOperations.RealIntersection(p3, p4, doubleBondBegin, doubleBondEnd);
                var intersection2 = GeometricOperations.RealIntersection(p5, p6, doubleBondBegin, doubleBondEnd);

                double distance1 = double.MaxValue;
                double distance2 = double.MaxValue;

                if (intersection1 != null)
                {
                    distance1 = GeometricOperations.Distance(intersection1, doubleBondEnd);
                }

                if (intersection2 != null)
                {
                    distance2 = GeometricOperations.Distance(intersection2, doubleBondEnd);
                }

                if (distance1 < distance2)
                    returnValue = intersection1;
                else
                    if (distance1 > distance2) returnValue = intersection2;
            }
            return returnValue;
        }

        /**
         * This method compares the two parallel lines calculated for the first bond one if the double bond.
         * Returns the shortest one.
         */
        protected Point CalculateOffsetEndDoubleBonds(Point doubleBondBegin, Point doubleBondEnd, double offset)
        {
            // Counterpart for the end node: it uses the same parallel-line intersections, but
            // distances are measured to doubleBondBegin, so the kept point again shortens the line
            // more.
            Point returnValue = null;
            var begin = false;
            ParsedElement[] appendages = FindAppendages(Element, begin);

            if (appendages[0] != null)
            {
                var line = ParseCoords(appendages[0]);
                Point p1, p2;
                if (appendages[0].GetAttribute("B").Equals(Element.GetAttribute("B")))
                {
                    p1 = new Point(line.Begin.X, line.Begin.Y);
                    p2 = new Point(line.End.X, line.End.Y);
                }
                else
                {
                    p2 = new Point(line.Begin.X, line.Begin.Y);
                    p1 = new Point(line.End.X, line.End.Y);
                }

                var appendageAngle = GeometricOperations.Angle(p1, p2);
                var normalAngle = appendageAngle + (Math.PI / 2);
                var p3 = GeometricOperations.Offset(p1, normalAngle, -offset);
                var p4 = GeometricOperations.Offset(p2, normalAngle, -offset);
                var p5 = GeometricOperations.Offset(p1, normalAngle, offset);
                var p6 = GeometricOperations.Offset(p2, normalAngle, offset);

                var intersection1 = GeometricOperations.RealIntersection(p3, p4, doubleBondBegin, doubleBondEnd);
                var intersection2 = GeometricOperations.RealIntersection(p5, p6, doubleBondBegin, doubleBondEnd);

                double distance1 = double.MaxValue;
                double distance2 = double.MaxValue;

                if (intersection1 != null)
                {
                    distance1 = GeometricOperations.Distance(intersection1, doubleBondBegin);
                }

                if (intersection2 != null)
                {
                    distance2 = GeometricOperations.Distance(intersection2, doubleBondBegin);
                }

                if (distance1 < distance2)
                    returnValue = intersection1;
                else
                    if (distance1 > distance2) returnValue = intersection2;
            }

            if (appendages[1] != null)
            {
                var line = ParseCoords(appendages[1]);
                Point p1, p2;
                if (appendages[1].GetAttribute("B").Equals(Element.GetAttribute("B")))
                {
                    p1 = new Point(line.Begin.X, line.Begin.Y);
                    p2 = new Point(line.End.X, line.End.Y);
                }
                else
                {
                    p2 = new Point(line.Begin.X, line.Begin.Y);
                    p1 = new Point(line.End.X, line.End.Y);
                }

                var appendageAngle = GeometricOperations.Angle(p1, p2);
                var normalAngle = appendageAngle + (Math.PI / 2);
                var p3 = GeometricOperations.Offset(p1, normalAngle, -offset);
                var p4 = GeometricOperations.Offset(p2, normalAngle, -offset);
                var p5 = GeometricOperations.Offset(p1, normalAngle, offset);
                var p6 = GeometricOperations.Offset(p2, normalAngle, offset);

                var intersection1 = GeometricOperations.RealIntersection(p3, p4, doubleBondBegin, doubleBondEnd);
                var intersection2 = GeometricOperations.RealIntersection(p5, p6, doubleBondBegin, doubleBondEnd);

                double distance1 = double.MaxValue;
                double distance2 = double.MaxValue;

                if (intersection1 != null)
                {
                    distance1 = GeometricOperations.Distance(intersection1, doubleBondBegin);
                }

                if (intersection2 != null)
                {
                    distance2 = GeometricOperations.Distance(intersection2, doubleBondBegin);
                }

                if (distance1 < distance2)
                    returnValue = intersection1;
                else
                    if (distance1 > distance2) returnValue = intersection2;
            }

            return returnValue;
        }

        /// <summary>
        /// Excludes each crossing bond's overlap polygon from every bond-part region, then converts
        /// each part into a composite configuration.
        /// </summary>
        protected List<IShapeBuilderConfiguration> CrossBondProcess(List<Region> bondPartsArea, List<ParsedElement> crossBonds)
        {
            List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
            foreach (var crossBond in crossBonds)
            {
                if (crossBond.HasAttribute("B"))
                {
                    var overlapArea = CreateOverlapAreaRegion(crossBond);
                    foreach (Region bondArea in bondPartsArea)
                    {
                        // Region.Exclude changes the region in place, so the caller's regions in
                        // bondPartsArea are changed as well.
                        bondArea.Exclude(overlapArea);
                    }
                }
                else
                {
                    configurations = null;
                }
            }

            // One composite configuration is added per bond part, in the order of bondPartsArea.
            foreach (Region bondPartArea in bondPartsArea)
            {
                configurations.Add(CreateConfigurationFromRegion(bondPartArea));

            }
            return configurations;
        }

        /// <summary>
        /// Excludes one crossing bond's overlap polygon from bondArea itself and returns that same
        /// Region object; the result is null when the crossing bond has no B attribute.
        /// </summary>
        protected Region CrossBondProcess(Region bondArea, ParsedElement crossBond)
        {
            var configuration = new Region();
            if (crossBond.HasAttribute("B"))
            {
                configuration = bondArea;
                var overlapArea = CreateOverlapAreaRegion(crossBond);
                configuration.Exclude(overlapArea);
            }
            else
            {
                configuration = null;
            }

            return configuration;
        }

        /// <summary>
        /// Converts a region into a path through RegionToGraphicsPath and splits it into closed
        /// splines, one per figure, wrapped in a single composite configuration. A path with no
        /// points gives a composite with no parts.
        /// </summary>
        protected CompositeShapeConfiguration CreateConfigurationFromRegion(Region bondRegion)
        {
            RegionToGraphicsPath regionToPath = new RegionToGraphicsPath(bondRegion);
            var path = regionToPath.GetGraphicsPath();
            List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
            List<Point> points = new List<Point>();
            if (path.PointCount > 0)
            {
                var pathPointsSize = path.PathPoints.Length;
                var pathTypes = path.PathTypes;
                var pathPoints = path.PathPoints;

                // In GDI+ path types, 129 is the Line type 1 combined with the CloseSubpath flag
                // 0x80, so a point of that type ends a closed figure. Points are collected until
                // such a point is seen, and points after the last one are never emitted.
                const int pathPointNewStartMask = 129; // Path Starts a new figure mask.

                for (var i = 0; i < pathPointsSize; i++)
                {
                    if (pathTypes[i] == pathPointNewStartMask)
                    {
                        points.Add(new Point(pathPoints[i].X, pathPoints[i].Y)); // the figure's closing point is its last corner
                        configurations.Add(new SplineConfiguration(points, true));
                        points = new List<Point>();
                    }
                    else
                    {
                        points.Add(new Point(pathPoints[i].X, pathPoints[i].Y));
                    }
                }
            }

            return new CompositeShapeConfiguration("Bond's parts", configurations);
        }

        /// <summary>
        /// Chains the points into connected line segments starting at the first point and then
        /// closes the figure; fewer than two points add no lines.
        /// </summary>
        protected GraphicsPath CreateGraphicsPath(List<Point> points)
        {
            var path = new GraphicsPath();
            var first = true;
            var second = true;
            var firstPoint = new PointF();
            foreach (var point in points)
            {
                if (first)
                {
                    firstPoint = new PointF((float)point.X, (float)point.Y);
                    first = false;
                }
                else
                {
                    if (second)
                    {
                        path.AddLine(firstPoint, new PointF((float)point.X, (float)point.Y));
                        second = false;
                    }
                    else
                    {
                        // Each following segment starts at the path's last point, so the points
                        // form one continuous outline.
                        path.AddLine(path.GetLastPoint(), new PointF((float)point.X, (float)point.Y));
                    }
                }
            }
            path.CloseFigure(); // libgdiplus gives no region scans for an open figure (GDI+ closes it)

            return path;
        }

        /// <summary>
        /// Builds the same six shifted join points as CreateOverlapLines, without the half-width
        /// adjustment, and joins them in the order left1, center1, right1, left2, center2, right2
        /// into a closed polygon region.
        /// </summary>
        protected Region CreateOverlapAreaRegion(ParsedElement crossBond)
        {
            var points = new List<Point>();

            var overlapLeft1 = new Point(((CDXMLEnvironment)(object)Environment).GetOverlapJoinPointLeft1(crossBond.Id));
            var overlapCenter1 = new Point(((CDXMLEnvironment)(object)Environment).GetOverlapJoinPointCenter1(crossBond.Id));
            var overlapRight1 = new Point(((CDXMLEnvironment)(object)Environment).GetOverlapJoinPointRight1(crossBond.Id));
            var overlapLeft2 = new Point(((CDXMLEnvironment)(object)Environment).GetOverlapJoinPointLeft2(crossBond.Id));
            var overlapCenter2 = new Point(((CDXMLEnvironment)(object)Environment).GetOverlapJoinPointCenter2(crossBond.Id));
            var overlapRight2 = new Point(((CDXMLEnvironment)(object)Environment).GetOverlapJoinPointRight2(crossBond.Id));

            /* Translate using the double position */
            var offset = CalculateDoublePositionOffset(crossBond, Element);

            overlapLeft1 = GeometricOperations.Offset(overlapLeft1, bondAngle, offset);
            overlapCenter1 = GeometricOperations.Offset(overlapCenter1, bondAngle, offset);
            overlapRight1 = GeometricOperations.Offset(overlapRight1, bondAngle, offset);
            overlapLeft2 = GeometricOperations.Offset(overlapLeft2, bondAngle, offset);
            overlapCenter2 = GeometricOperations.Offset(overlapCenter2, bondAngle, offset);
            overlapRight2 = GeometricOperations.Offset(overlapRight2, bondAngle, offset);
            points.Add(overlapLeft1);
            points.Add(overlapCenter1);
            points.Add(overlapRight1);
            points.Add(overlapLeft2);
            points.Add(overlapCenter2);
            points.Add(overlapRight2);

            // CreateGraphicsPath closes the figure, so the Region covers the polygon's interior.
            var path = CreateGraphicsPath(points);
            return new Region((GraphicsPath)path);
        }


        /// <summary>
        /// Unions each configuration's region into the first non-null one and returns it. An empty
        /// list returns null, and the first region object is the one that the unions change.
        /// </summary>
        protected Region CreateBondRegionFromConfigurations(List<IShapeBuilderConfiguration> configurations)
        {
            Region joinedRegion = null;
            foreach (var configuration in configurations)
            {
                var region = CreateBondRegionFromConfigurations(configuration);
                if (joinedRegion == null)
                {
                    joinedRegion = region;
                }
                else
                {
                    joinedRegion.Union(region);
                }
            }
            return joinedRegion;
        }

        /// <summary>
        /// Segments become stroked rectangles. Splines join their non-arc segments into one closed
        /// path and union each arc segment as a stroked rectangle, composites recurse into their
        /// children, and any other configuration type gives null.
        /// </summary>
        protected Region CreateBondRegionFromConfigurations(IShapeBuilderConfiguration configuration)
        {
            Region area = null;
            if (configuration is SegmentConfiguration)
            {
                var segment = (SegmentConfiguration)configuration;
                area = CreateRegionFromSegment(segment);
            }
            else if (configuration is SplineConfiguration)
            {
                var spline = (SplineConfiguration)configuration;
                GraphicsPath path = new GraphicsPath();
                bool beginStart = true;
                // Non-arc segments are assumed to be contiguous: after the first one, only each
                // segment's end point is appended.
                foreach (SegmentConfiguration segment in spline.Segments)
                {
                    if (segment is ArcConfiguration)
                    {
                        if (area == null)
                        {
                            // The first arc's region is rebuilt from its region data, so later
                            // unions act on that new Region object.
                            area = new Region(CreateRegionFromSegment(segment).GetRegionData());
                        }
                        else
                        {
                            area.Union(CreateRegionFromSegment(segment));
                        }
                    }
                    else
                    {
                        if (beginStart)
                        {
                            path.AddLine((float)segment.BeginPoint.X, (float)segment.BeginPoint.Y,
                                    (float)segment.EndPoint.X, (float)segment.EndPoint.Y);
                            beginStart = false;
                        }
                        else
                        {
                            path.AddLine(path.GetLastPoint(), new PointF((float)segment.EndPoint.X, (float)segment.EndPoint.Y));
                        }

                    }
                }
                // Closing the figure joins the last end point back to the first begin point before
                // the path becomes or joins a region.
                path.CloseFigure();

                if (area == null)
                {
                    area = new Region(path);
                }
                else
                {
                    area.Union(path);
                }
            }
            else if (configuration is CompositeShapeConfiguration)
            {
                var composite = (CompositeShapeConfiguration)configuration;
                area = CreateBondRegionFromConfigurations(composite.Configurations);
            }
            return area;
        }

        /// <summary>
        /// Builds the rectangle a stroked segment covers: its corners lie half the stroke width
        /// either side of both end points. For example, a stroke width of 2 puts each corner 1 unit
        /// from the segment.
        /// </summary>
        private Region CreateRegionFromSegment(SegmentConfiguration segment)
        {
            var angle = GeometricOperations.Angle(segment.BeginPoint, segment.EndPoint);

            var pointBeginRight = GeometricOperations.Offset(segment.BeginPoint, angle + (Math.PI / 2),
                segment.StrokeWidth / 2);
            var pointBeginLeft = GeometricOperations.Offset(segment.BeginPoint, angle - (Math.PI / 2),
                segment.StrokeWidth / 2);

            var pointEndRight = GeometricOperations.Offset(segment.EndPoint, angle + (Math.PI / 2),
                segment.StrokeWidth / 2);
            var pointEndLeft = GeometricOperations.Offset(segment.EndPoint, angle - (Math.PI / 2),
                segment.StrokeWidth / 2);
            // The corners run begin-right, begin-left, end-left, end-right, so the outline goes
            // around the rectangle without crossing itself.
            List<Point> points = new List<Point>();
            points.Add(new Point(pointBeginRight.X, pointBeginRight.Y));
            points.Add(new Point(pointBeginLeft.X, pointBeginLeft.Y));
            points.Add(new Point(pointEndLeft.X, pointEndLeft.Y));
            points.Add(new Point(pointEndRight.X, pointEndRight.Y));
            var path = CreateGraphicsPath(points);
            return new Region((GraphicsPath)path);
        }
        /// <summary>
        /// Cuts the bond's region down near its labels. For each end whose node has a positioned
        /// label, it finds the label point nearest the other raw end and intersects the bond region
        /// with a box 200 units wide around the bond. The box reaches 100 units past that point
        /// away from the bond and extends offset beyond it toward the far end. Both boxes apply to
        /// the same region, and the result is null when B or E is missing.
        /// </summary>
        protected IShapeBuilderConfiguration SubtractTextShape(IShapeBuilderConfiguration bondConfiguration)
        {
            var bond = Element;
            IShapeBuilderConfiguration newConfiguration;
            var cdxmlenv = (CDXMLEnvironment)(object)Environment;
            var env = (CDXMLEnvironment)(object)myEnvironment;

            if (bond.HasAttribute("B") && bond.HasAttribute("E"))
            {
                var attachedTextBegin = cdxmlenv.GetAttachedText(Element.GetAttribute("B"));
                var attachedTextEnd = cdxmlenv.GetAttachedText(Element.GetAttribute("E"));

                var bondsRegion = CreateBondRegionFromConfigurations(bondConfiguration);
                var bondAngle = GeometricOperations.Angle(X1, Y1, X2, Y2);
                // offset is half the line width plus half the margin; for example, line width 1
                // and margin 2 give 1.5.
                var offset = cdxmlenv.LineWidth / 2 + cdxmlenv.MarginWidth / 2;

                if (attachedTextBegin != null && attachedTextBegin.HasAttribute("P"))
                {
                    // The label element held by the environment is edited in place: its text is
                    // cut to the BeginAttach character (0 by default) and its P is moved, and both
                    // are restored once the closest point is found.
                    var start = 0;
                    if (bond.HasAttribute("BeginAttach"))
                    {
                        start = int.Parse(bond.GetAttribute("BeginAttach"));
                    }
                    var text = attachedTextBegin.Value;
                    // An attach index at or past the label length makes Substring throw
                    // ArgumentOutOfRangeException, and an empty text is left unchanged.
                    if (text.Length > 0) attachedTextBegin.Value = text.Substring(start, 1);
                    var points = attachedTextBegin.GetAttribute("P");

                    var beginPoint2 = env.RelocateText(attachedTextBegin);

                    attachedTextBegin.AddAttribute("P", beginPoint2.X + " " + beginPoint2.Y);

                    var endPoint2 = GetClosestPoint(new Point(X2, Y2), attachedTextBegin);
                    // Restoring P and Value here keeps the environment's label as it was for other
                    // bonds and later drawing.
                    attachedTextBegin.AddAttribute("P", points);
                    attachedTextBegin.Value = text;

                    // p0 lies offset beyond the label point toward the far end and p1 lies 100
                    // units back past the label point. p2 to p5 spread each of these 100 units to
                    // both sides, forming the corners of the box.
                    var p0 = GeometricOperations.Offset(endPoint2.X, endPoint2.Y, bondAngle, offset);
                    var p1 = GeometricOperations.Offset(endPoint2.X, endPoint2.Y, bondAngle, -100);
                    var p2 = GeometricOperations.Offset(p0.X, p0.Y, bondAngle + (Math.PI * .5), 100);
                    var p3 = GeometricOperations.Offset(p0.X, p0.Y, bondAngle - (Math.PI * .5), 100);
                    var p4 = GeometricOperations.Offset(p1.X, p1.Y, bondAngle + (Math.PI * .5), 100);
                    var p5 = GeometricOperations.Offset(p1.X, p1.Y, bondAngle - (Math.PI * .5), 100);

                    // The two added lines plus CloseFigure form the rectangle p4, p2, p3, p5.
                    var path = new GraphicsPath();
                    path.StartFigure();
                    path.AddLine((float)p4.X, (float)p4.Y, (float)p2.X, (float)p2.Y);
                    path.AddLine((float)p3.X, (float)p3.Y, (float)p5.X, (float)p5.Y);
                    path.CloseFigure();

                    // Region.Intersect keeps only the part of the bond region inside the box, and
                    // the end label step below intersects the same region again.
                    bondsRegion.Intersect(path);

                    newConfiguration = CreateConfigurationFromRegion(bondsRegion);
                }
                else
                {
                    newConfiguration = bondConfiguration;
                }

                // The end label is handled in the same way, with EndAttach and the raw begin
                // point, and its box points in the opposite direction along the bond.
                if (attachedTextEnd != null && attachedTextEnd.HasAttribute("P"))
                {
                    var start = 0;
                    if (bond.HasAttribute("EndAttach"))
                    {
                        start = int.Parse(bond.GetAttribute("EndAttach"));
                    }
                    var text = attachedTextEnd.Value;
                    if (text.Length > 0) attachedTextEnd.Value = text.Substring(start, 1);

                    var points = attachedTextEnd.GetAttribute("P");

                    var endPoint2 = env.RelocateText(attachedTextEnd);
                    attachedTextEnd.AddAttribute("P", endPoint2.X + " " + endPoint2.Y);

                    var beginPoint2 = GetClosestPoint(new Point(X1, Y1), attachedTextEnd);
                    attachedTextEnd.AddAttribute("P", points);
                    attachedTextEnd.Value = text;

                    // Signs are the reverse of the begin case: p0 lies offset back toward the
                    // begin, and p1 lies 100 units forward past the label point.
                    var p0 = GeometricOperations.Offset(beginPoint2.X, beginPoint2.Y, bondAngle, -offset);
                    var p1 = GeometricOperations.Offset(beginPoint2.X, beginPoint2.Y, bondAngle, 100);
                    var p2 = GeometricOperations.Offset(p0.X, p0.Y, bondAngle + (Math.PI * .5), 100);
                    var p3 = GeometricOperations.Offset(p0.X, p0.Y, bondAngle - (Math.PI * .5), 100);
                    var p4 = GeometricOperations.Offset(p1.X, p1.Y, bondAngle + (Math.PI * .5), 100);
                    var p5 = GeometricOperations.Offset(p1.X, p1.Y, bondAngle - (Math.PI * .5), 100);

                    var path = new GraphicsPath();
                    path.StartFigure();
                    path.AddLine((float)p4.X, (float)p4.Y, (float)p2.X, (float)p2.Y);
                    path.AddLine((float)p3.X, (float)p3.Y, (float)p5.X, (float)p5.Y);
                    path.CloseFigure();

                    // If only the end has a label, the result is built here from the bond region
                    // intersected with this box alone.
                    bondsRegion.Intersect(path);

                    newConfiguration = CreateConfigurationFromRegion(bondsRegion);
                }
            }
            else
            {
                newConfiguration = null;
            }

            return newConfiguration;
        }

    }
}
