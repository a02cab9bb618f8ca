/*
 * Draws a double-either bond, one whose second line is crossed instead of parallel. For a centered
 * double bond, two straight segments run corner to corner and cross at the middle of the bond. For
 * a left or right double bond, two narrow quadrilaterals run diagonally between the main bond and
 * a parallel line offset by the bond spacing. Join points from the CDXML environment adjust the
 * bond ends, and bonds drawn across this one are cut out through a region. The result is a filled
 * composite in the bond colour at the bond's z-order.
 */
using System;
using System.Collections.Generic;
using translator;
using translator.cdxml;
using translator.utils;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.gradients;

namespace translator.processors.cdxml
{
    public class DoubleEitherBondProcessor<E> : BondProcessor<E> where E : translator.Environment
    {
        public DoubleEitherBondProcessor()
            : base()
        {
        }

        protected override void Process()
        {
            IShapeBuilderConfiguration resultingConfigurationLocal = null;
            ParsedElement parsedBond = Element;
            CDXMLEnvironment env = (CDXMLEnvironment)(object)Environment;
            // Drawing requires all three attributes; if any is missing, no result configuration is
            // assigned in this method.
            if (parsedBond.HasAttribute("E") && parsedBond.HasAttribute("B") && parsedBond.HasAttribute("Display"))
            {
                // This runs the method below, which first runs the base version and then widens
                // any end that was moved to a join point.
                InitializeBondJoinPoints();
                List<IShapeBuilderConfiguration> doubleEitherConfigurations = new List<IShapeBuilderConfiguration>();

                // The spacing is scaled using the bond's end points, and the resulting width is
                // the distance between the two drawn lines.
                double width = CalculateBondSpacing(BondSpacing, pointBeginCenter.X, pointBeginCenter.Y, pointEndCenter.X, pointEndCenter.Y);

                // Example: for a bond from (0, 0) to (20, 0) with width 6, A1 and A2 lie 3 units
                // either side of the start, and B1 and B2 lie 3 units either side of the end. The
                // segments A1 to B2 and A2 to B1 cross at (10, 0).
                if (doublePosition == CENTER_DOUBLE_POSITION)
                {
                    Point dialA1 = GeometricOperations.Offset(pointBeginCenter.X, pointBeginCenter.Y, bondAngle + (Math.PI / 2.0), width / 2);
                    Point dialA2 = GeometricOperations.Offset(pointBeginCenter.X, pointBeginCenter.Y, bondAngle - (Math.PI / 2.0), width / 2);
                    Point dialB1 = GeometricOperations.Offset(pointEndCenter.X, pointEndCenter.Y, bondAngle + (Math.PI / 2.0), width / 2);
                    Point dialB2 = GeometricOperations.Offset(pointEndCenter.X, pointEndCenter.Y, bondAngle - (Math.PI / 2.0), width / 2);
                    SegmentConfiguration line1Configuration = new SegmentConfiguration(dialA1, dialB2);
                    line1Configuration.StrokeWidth = this.LineWidth;

                    SegmentConfiguration line2Configuration = new SegmentConfiguration(dialA2, dialB1);
                    line2Configuration.StrokeWidth = this.LineWidth;

                    doubleEitherConfigurations.Add(line1Configuration);
                    doubleEitherConfigurations.Add(line2Configuration);
                }
                else //right or left position
                {
                    // A quarter turn from the bond angle gives the side of the offset line: +pi/2
                    // for left and -pi/2 for right.
                    double orientation = Math.PI / 2.0;

                    if (doublePosition == RIGHT_DOUBLE_POSITION)
                    {
                        orientation *= -1.0;
                    }

                    Point dialA = GeometricOperations.Offset(pointBeginCenter.X, pointBeginCenter.Y, bondAngle + orientation, width);
                    Point dialB = GeometricOperations.Offset(pointEndCenter.X, pointEndCenter.Y, bondAngle + orientation, width);

                    List<ParsedElement> beginBonds = env.FindBeginJoinedBonds(parsedBond);
                    List<ParsedElement> endBonds = env.FindEndJoinedBonds(parsedBond);

                    Point externOffsetBegin = CalculateOffsetBeginDoubleBonds(dialA, dialB, width, true);
                    Point externOffsetEnd = CalculateOffsetBeginDoubleBonds(dialA, dialB, width, false);

                    // The offset end is used only when more than one bond meets at that end and
                    // CalculateOffsetBeginDoubleBonds returns a point. The same method is called
                    // for both ends, with the flag choosing which end.
                    if (externOffsetBegin != null && beginBonds.Count > 1)
                    {
                        dialA = externOffsetBegin;
                    }

                    if (externOffsetEnd != null && endBonds.Count > 1)
                    {
                        dialB = externOffsetEnd;
                    }

                    // Each chord is a LineWidth-wide crossbar at an offset-line end, at right
                    // angles to the diagonal that reaches it. chordA sits at dialA on the diagonal
                    // from the bond end, and chordB sits at dialB on the diagonal from the bond
                    // start.
                    Line chordA = CalculatePointWidth(pointEndCenter.X, pointEndCenter.Y, dialA.X, dialA.Y);
                    Line chordB = CalculatePointWidth(pointBeginCenter.X, pointBeginCenter.Y, dialB.X, dialB.Y);
                    
                    // Three points across the bond start, then the chord at dialB, outline a
                    // stroke running from the start of the main bond to the far end of the offset
                    // line.
                    List<Point> curveALinePoints = new List<Point>();
                    curveALinePoints.Add(pointBeginLeft);
                    curveALinePoints.Add(pointBeginCenter);
                    curveALinePoints.Add(pointBeginRight);
                    curveALinePoints.Add(new Point(chordB.Begin.X, chordB.Begin.Y));
                    curveALinePoints.Add(new Point(chordB.End.X, chordB.End.Y));

                    doubleEitherConfigurations.Add(new SplineConfiguration(curveALinePoints, true));

                    // This is the mirror stroke, from the bond end back to dialA, so the two
                    // strokes cross between the lines.
                    List<Point> curveBLinePoints = new List<Point>();
                    curveBLinePoints.Add(pointEndLeft);
                    curveBLinePoints.Add(pointEndCenter);
                    curveBLinePoints.Add(pointEndRight);
                    curveBLinePoints.Add(new Point(chordA.Begin.X, chordA.Begin.Y));
                    curveBLinePoints.Add(new Point(chordA.End.X, chordA.End.Y));

                    doubleEitherConfigurations.Add(new SplineConfiguration(curveBLinePoints, true));
                }

                // The composite takes the Display attribute's value as its name.
                resultingConfigurationLocal = new CompositeShapeConfiguration(parsedBond.GetAttribute("Display"), doubleEitherConfigurations);

                // Each crossing bond is cut in turn from a region built from the shapes. The final
                // region is then turned back into a configuration.
                List<ParsedElement> crossBonds = env.GetCrossBonds(parsedBond.Id);
                if(crossBonds != null)
                {
                    System.Drawing.Region mainConfigurationRegion;

                    mainConfigurationRegion = CreateBondRegionFromConfigurations(resultingConfigurationLocal);

                    foreach (ParsedElement crossBond in crossBonds)
                    {
                        mainConfigurationRegion = CrossBondProcess(mainConfigurationRegion, crossBond);
                    }

                    // The value assigned here must be a CompositeShapeConfiguration, because it is
                    // cast to one for the fill, colour and z-order settings below.
                    resultingConfigurationLocal = CreateConfigurationFromRegion(mainConfigurationRegion);
                }

                ((CompositeShapeConfiguration)resultingConfigurationLocal).IsFill = true;
                ((CompositeShapeConfiguration)resultingConfigurationLocal).Color = this.Color;
                ((CompositeShapeConfiguration)resultingConfigurationLocal).ZOrder = parsedBond.ZOrder;
                ResultingConfiguration = resultingConfigurationLocal;
            }
        }

        /// <summary>
        /// Hides the base method with a version that calls it first. An end is given a width of
        /// LineWidth only when its center point differs from the raw bond end and the environment
        /// has a join-point result for that end.
        /// </summary>
        protected void InitializeBondJoinPoints()
        {
            CDXMLEnvironment env = (CDXMLEnvironment)(object)Environment;
            base.InitializeBondJoinPoints();

            ParsedElement parsedBond = Element;
            
            JoinPointResult joinPointA = env.GetBondJoinPointBeginResults(parsedBond.Id);
            JoinPointResult joinPointB = env.GetBondJoinPointEndResults(parsedBond.Id);

            if (!bondBegin.Equals(pointBeginCenter))
            {
                if (joinPointA != null)
                {
                    // Left and right sit half a line width either side of the moved center.
                    pointBeginLeft = GeometricOperations.Offset(pointBeginCenter, bondAngle + Math.PI / 2.0, this.LineWidth / 2.0);
                    pointBeginRight = GeometricOperations.Offset(pointBeginCenter, bondAngle - Math.PI / 2.0, this.LineWidth / 2.0);
                }
            }

            if (!bondEnd.Equals(pointEndCenter))
            {
                if (joinPointB != null)
                {
                    // At the end, left uses -pi/2 and right uses +pi/2, the reverse of the start.
                    // The same names therefore fall on opposite sides at the two ends.
                    pointEndLeft = GeometricOperations.Offset(pointEndCenter, bondAngle - Math.PI / 2.0, this.LineWidth / 2.0);
                    pointEndRight = GeometricOperations.Offset(pointEndCenter, bondAngle + Math.PI / 2.0, this.LineWidth / 2.0);
                }
            }
        }

        /// <summary>
        /// Returns a segment centred on the end point, at right angles to the direction from begin
        /// to end. Its length is the environment's LineWidth, not this processor's LineWidth.
        /// </summary>
        private Line CalculatePointWidth(double beginX, double beginY, double endX, double endY)
        {
            double angle = GeometricOperations.Angle(beginX, beginY, endX, endY);
            CDXMLEnvironment env = (CDXMLEnvironment)(object)Environment;
            Point left = GeometricOperations.Offset(endX, endY, angle - Math.PI / 2.0, env.LineWidth / 2.0);
            Point right = GeometricOperations.Offset(endX, endY, angle + Math.PI / 2.0, env.LineWidth / 2.0);
            return new Line(left, right);
        }
    }
}
