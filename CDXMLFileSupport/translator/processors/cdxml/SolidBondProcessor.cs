/*
 * Turns a CDXML bond element into one filled composite shape configuration and stores it in
 * ResultingConfiguration. Process needs the B, E and Display attributes and recomputes the join
 * points. It then branches on whether the environment holds join-point results for this bond id.
 * With them, the bond body is a point outline (linear, bridged or staggered, chosen by
 * Connectivity); without them, it is a stroked centre segment. Bond order adds double, triple or
 * quadruple parts from the base class, and when the environment lists cross bonds, the parts are
 * merged into one Region that each cross bond reshapes in turn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using translator;
using translator.utils;
using translator.graphics.shapes;
using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.cdxml;
using Environment = translator.Environment;
using Point = translator.utils.Point;


namespace translator.processors.cdxml
{
    /// <summary>
    /// Process casts Environment to CDXMLEnvironment, so E must be that type at run time.
    /// </summary>
    public class SolidBondProcessor<E> : BondProcessor<E>
        where E: Environment
    {

        public SolidBondProcessor(): base() { }

        /// <summary>
        /// Runs the base initialization before RecalculateBondJoinPoints, so the recalculation sees
        /// the base values. Process calls this before any point builder reads pointBeginLeft,
        /// pointBeginCenter and the other join-point fields.
        /// </summary>
        protected override void InitializeBondJoinPoints()
        {
            base.InitializeBondJoinPoints();
            RecalculateBondJoinPoints();
        }

        protected override void Process()
        {
            // Stays null when B, E or Display is missing, and ResultingConfiguration is then set
            // to null.
            IShapeBuilderConfiguration resultBondConfiguration = null;
            List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();

            ParsedElement source = Element;
            // The cast goes through object because a generic E cannot be cast to CDXMLEnvironment
            // directly. It throws InvalidCastException if the environment is another type.
            CDXMLEnvironment localEnv = (CDXMLEnvironment)(object)Environment;

            if (source.HasAttribute("E") && source.HasAttribute("B") && source.HasAttribute("Display"))
            {
                InitializeBondJoinPoints();

                // A non-null result for this bond id selects the outline path; null selects the
                // centre-segment path in the else branch.
                if (localEnv.GetBondJoinPointBeginResults(source.Id) != null)
                {
                    // The linear outline is the default and stays in use when Connectivity is
                    // missing or holds a value not matched below.
                    List<Point> bondPoints = GetBondLinearPoints();

                    // B and E hold atom ids; their coordinates come from the environment and are
                    // parsed into points.
                    Point beginCoordinates = CDXMLProcessor <CDXMLEnvironment>.ParseCoords(localEnv.GetCoords(source.GetAttribute("B")));
                    Point endCoordinates = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(localEnv.GetCoords(source.GetAttribute("E")));

                    Line bondLine = ParseCoords(source);

                    double distance = GeometricOperations.Distance(bondLine.Begin, bondLine.End);

                    // Points from end to begin; only its Y size is used, in the Staggered test.
                    Vector diffCoords = new Vector(beginCoordinates.Subtract(endCoordinates));
                    // Empty when the attribute is absent, so the Equals tests below simply fail
                    // instead of hitting null.
                    string connectivity = string.Empty;

                    if (source.HasAttribute("Connectivity"))
                    {
                        connectivity = source.GetAttribute("Connectivity");
                    }

                    if (connectivity.Equals("Unspecified"))
                    {
                        bondPoints = GetBondLinearPoints();
                    }
                    else if(connectivity.Equals("Bridged"))
                    {
                        bondPoints = GetBondBridgedPoints(source);
                    }
                    else if(connectivity.Equals("Staggered"))
                    {
                        // Staggering needs a long, clearly slanted bond. With BondLength 30,
                        // distance must exceed about 42.43 and the vertical gap must exceed 15;
                        // otherwise the outline stays linear.
                        if(distance > theSQRT2 * localEnv.BondLength && Math.Abs(diffCoords.Y) > localEnv.BondLength / 2)
                        {
                            bondPoints = GetBondStaggeredPoints(source);
                        }
                        else
                        {
                            bondPoints =  GetBondLinearPoints();
                        }
                    }

                    List<ParsedElement> crossBonds = localEnv.GetCrossBonds(source.Id);

                    // Only Connectivity Unspecified merges parts into a Region; with Bridged,
                    // Staggered or no Connectivity the shape-list branch is taken even when cross
                    // bonds exist.
                    if (crossBonds != null && connectivity != string.Empty && connectivity.Equals("Unspecified"))
                    {
                        GraphicsPath path = CreateGraphicsPath(bondPoints);
                        Region resultRegion = new Region(path);

                        // Order 2, or 1.5 shown as Dash, is a double bond. Off-centre, the second
                        // line is unioned onto the outline; centred, the double bond region
                        // replaces the outline. doublePosition is used here as the field already
                        // holds it.
                        if (Order.Equals("2") || (Order.Equals("1.5") && source.GetAttribute("Display2").Equals("Dash")))
                        {
                            if (doublePosition != CENTER_DOUBLE_POSITION)
                            {
                                resultRegion.Union(CreateBondRegionFromConfigurations(DoubleBondProcess()));
                            }
                            else
                            {
                                resultRegion = CreateBondRegionFromConfigurations(DoubleBondProcess());
                            }
                        }
                        else if (Order.Equals("3"))
                        {
                            resultRegion.Union(CreateBondRegionFromConfigurations(TripleBondProcess()));
                        }

                        // Each cross bond receives the region left by the previous one, so their
                        // effects accumulate in list order.
                        foreach (ParsedElement crossBond in crossBonds)
                        {
                            resultRegion = CrossBondProcess(resultRegion, crossBond);
                        }

                        // The merged region is turned back into a single configuration, so the
                        // composite holds just one part here.
                        configurations.Add(CreateConfigurationFromRegion(resultRegion));
                    }
                    else
                    {
                        // Order 2.5 also counts as double in this branch, and doublePosition is
                        // recomputed from the element before it is tested.
                        if (Order.Equals("2") || (Order.Equals("2.5") || (Order.Equals("1.5") && source.GetAttribute("Display2").Equals("Dash"))))
                        {
                            doublePosition = CalculateDoublePosition(source);

                            if (doublePosition != CENTER_DOUBLE_POSITION)
                            {
                                // Off-centre doubles keep the outline as the main line and add the
                                // second line beside it.
                                configurations.Add(new SplineConfiguration(bondPoints, true));
                                configurations.AddRange(DoubleBondProcess());
                            }
                            else
                            {
                                // A centred double is drawn from the double bond parts alone, with
                                // no outline.
                                configurations.AddRange(DoubleBondProcess());
                            }
                        }
                        else if (Order.Equals("3"))
                        {
                            configurations.Add(new SplineConfiguration(bondPoints, true));
                            configurations.AddRange(TripleBondProcess());
                        }
                        else if (Order.Equals("4"))
                        {
                            // Order 4 uses only the quadruple parts, without the outline.
                            configurations.AddRange(QuadrupleBondProcess());
                        }
                        else
                        {
                            // Any other order, such as 1, draws the outline alone.
                            configurations.Add(new SplineConfiguration(bondPoints, true));
                        }
                    }

                    // The Display value names the composite, and all parts share fill, the
                    // processor Color and the element's ZOrder.
                    resultBondConfiguration = new CompositeShapeConfiguration(source.GetAttribute("Display"), configurations);
                    resultBondConfiguration.IsFill = true;
                    resultBondConfiguration.Color = Color;
                    resultBondConfiguration.ZOrder = source.ZOrder;
                }
                else
                {
                    // Without join-point results, the single line is a segment from
                    // pointBeginCenter to pointEndCenter stroked at LineWidth, not an outline.
                    List<ParsedElement> crossBonds = localEnv.GetCrossBonds(source.Id);

                    if (crossBonds != null)
                    {
                        // Starts empty and is replaced, not unioned, by the first part built
                        // below.
                        Region resultRegion = new Region();

                        if (Order.Equals("2") || (Order.Equals("1.5") && source.GetAttribute("Display2").Equals("Dash")))
                        {
                            resultRegion = CreateBondRegionFromConfigurations(DoubleBondProcess());
                        }
                        else if (Order.Equals("4"))
                        {
                            resultRegion = CreateBondRegionFromConfigurations(QuadrupleBondProcess());
                        }
                        else
                        {
                            // Orders 1 and 3, and any unmatched order, start from the centre
                            // segment; order 3 then unions the extra lines.
                            SegmentConfiguration line = new SegmentConfiguration(pointBeginCenter, pointEndCenter);
                            line.StrokeWidth = LineWidth;
                            resultRegion = CreateBondRegionFromConfigurations(line);
                            if (Order.Equals("3"))
                            {
                                resultRegion.Union(CreateBondRegionFromConfigurations(TripleBondProcess()));
                            }
                        }

                        foreach (ParsedElement crossBond in crossBonds)
                        {
                            resultRegion = CrossBondProcess(resultRegion, crossBond);
                        }

                        configurations.Add(CreateConfigurationFromRegion(resultRegion));
                    }
                    else
                    {
                        if (Order.Equals("2") || (Order.Equals("1.5") && source.GetAttribute("Display2").Equals("Dash")))
                        {
                            // An off-centre double draws its main line from X1,Y1 to X2,Y2 rather
                            // than between the centre points.
                            if (doublePosition != CENTER_DOUBLE_POSITION)
                            {
                                Point start = new Point(X1, Y1);
                                Point end = new Point(X2, Y2);

                                SegmentConfiguration seg = new SegmentConfiguration(start, end);
                                seg.StrokeWidth = LineWidth;

                                configurations.Add(seg);
                                configurations.AddRange(DoubleBondProcess());
                            }
                            else
                            {
                                configurations.AddRange(DoubleBondProcess());
                            }
                        }
                        else if (Order.Equals("4"))
                        {
                            configurations.AddRange(QuadrupleBondProcess());
                        }
                        else
                        {
                            // Orders 1 and 3, and any unmatched order, use the centre segment;
                            // order 3 appends the triple bond parts after it.
                            SegmentConfiguration line = new SegmentConfiguration(pointBeginCenter, pointEndCenter);
                            line.StrokeWidth = LineWidth;
                            configurations.Add(line);
                            if (Order.Equals("3"))
                            {
                                configurations.AddRange(TripleBondProcess());
                            }
                        }
                    }

                    resultBondConfiguration = new CompositeShapeConfiguration(source.GetAttribute("Display"), configurations);

                    resultBondConfiguration.IsFill = true;
                    resultBondConfiguration.Color = Color;
                    resultBondConfiguration.ZOrder = source.ZOrder;
                }
            }

            // Set on every call, so an element that failed the attribute check leaves null here.
            ResultingConfiguration = resultBondConfiguration;
        }

        /// <summary>
        /// Builds a nine-point stepped outline: a strip at each atom's X, joined by a band at the
        /// bonds' mid-height, each 2*med thick.
        /// </summary>
        private List<Point> GetBondStaggeredPoints(ParsedElement bond)
        {
            List<Point> bondPoints = new List<Point>();

            CDXMLEnvironment env = (myEnvironment as CDXMLEnvironment);

            Point pointBeginBond = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(env.GetCoords(bond.GetAttribute("B")));
            Point pointEndBond = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(env.GetCoords(bond.GetAttribute("E")));

            // The quadrant of the begin-to-end direction decides the sign of dif and which band
            // edge each pass follows.
            Quadrant quad = GeometricOperations.quadrant(pointBeginBond.X, pointBeginBond.Y, pointEndBond.X, pointEndBond.Y);
            
            // Half the thickness of the strips and band; for example, BoldWidth 20 gives med 2, so
            // the band is 4 wide.
            var med = env.BoldWidth / 10d;

            // Mid-height between the two atoms, where the horizontal band is centred.
            double pointCenter = (pointBeginBond.Y + pointEndBond.Y) / 2;

            double dif = 0d;

            double marginWidth = env.MarginWidth;

            // A BoldWidth attribute on the bond overrides the environment MarginWidth;
            // double.Parse throws FormatException if its text is not a number.
            if(bond.HasAttribute("BoldWidth"))
            {
                marginWidth = double.Parse(bond.GetAttribute("BoldWidth"));
            }

            dif = marginWidth;

            // Flipping dif moves the strip ends to the other side of the centre Y for bonds in the
            // second and third quadrants.
            if (quad == Quadrant.Second || quad == Quadrant.Third)
            {
                dif *= -1;
            }

            // The outline starts at the begin atom X and steps right by med to begin the outward
            // pass.
            bondPoints.Add(new Point(pointBeginBond.X, pointBeginCenter.Y + dif));
            bondPoints.Add(new Point(pointBeginBond.X + med, pointBeginCenter.Y + dif));

            // The outward pass runs along one band edge (pointCenter - med in the first and third
            // quadrants); the return pass below takes the other edge.
            if (quad == Quadrant.First || quad == Quadrant.Third)
            {
                bondPoints.Add(new Point(pointBeginBond.X + med, pointCenter - med));
                bondPoints.Add(new Point(pointEndBond.X + med, pointCenter - med));
            }
            else
            {
                bondPoints.Add(new Point(pointBeginBond.X + med, pointCenter + med));
                bondPoints.Add(new Point(pointEndBond.X + med, pointCenter + med));
            }

            // At the end atom, the outline crosses the strip from X + med to X - med at
            // pointEndCenter.Y - dif.
            bondPoints.Add(new Point(pointEndBond.X + med, pointEndCenter.Y - dif));
            bondPoints.Add(new Point(pointEndBond.X - med, pointEndCenter.Y - dif));

            if (quad == Quadrant.First || quad == Quadrant.Third)
            {
                bondPoints.Add(new Point(pointEndBond.X - med, pointCenter + med));
                bondPoints.Add(new Point(pointBeginBond.X - med, pointCenter + med));
            }
            else
            {
                bondPoints.Add(new Point(pointEndBond.X - med, pointCenter - med));
                bondPoints.Add(new Point(pointBeginBond.X - med, pointCenter - med));
            }

            // The last point returns to pointBeginCenter.Y + dif at begin X - med, meeting the
            // first point.
            bondPoints.Add(new Point(pointBeginBond.X - med, pointBeginCenter.Y + dif));

            return bondPoints;
        }

        /// <summary>
        /// For nearly horizontal bonds, builds an eight-point outline that rises to a band offset
        /// by half a bond length from the bond; any other bond gets the linear outline.
        /// </summary>
        private List<Point> GetBondBridgedPoints(ParsedElement bond)
        {
            List<Point> bondPoints = new List<Point>();

            CDXMLEnvironment env = (myEnvironment as CDXMLEnvironment);

            Point pointBeginBond = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(env.GetCoords(bond.GetAttribute("B")));
            Point pointEndBond = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(env.GetCoords(bond.GetAttribute("E")));

            Vector vectorDiff = new Vector(pointBeginBond.Subtract(pointEndBond));

            // vectorDiff points from end to begin, so the angle lies between -180 and 180 degrees.
            double degreeAngle = (Math.Atan2(vectorDiff.Y, vectorDiff.X) * theDEGperRAD);
            // Example: 0 gives 0 and 180 gives 5, so the bridge is drawn; 90 gives 90 and 170
            // gives 170, so it is not. The bridge is drawn for |angle| below 10 or from 175 to
            // 180.
            double moduleFor90 = Math.Abs(degreeAngle) % littleAngle;

            if (moduleFor90 < 10)
            {
                // Side points at each atom, offset along bondAngle by half of that end's width.
                Point pointBeginLeftBond = GeometricOperations.Offset(pointBeginBond, bondAngle, GetBeginWidth(bond) / 2);
                Point pointBeginRightBond =  GeometricOperations.Offset(pointBeginBond, bondAngle, -(GetBeginWidth(bond) / 2));

                Point pointEndLeftBond = GeometricOperations.Offset(pointEndBond, bondAngle, GetEndWidth(bond) / 2);
                Point pointEndRightBond = GeometricOperations.Offset(pointEndBond, bondAngle, -(GetEndWidth(bond) / 2));

                double threshold = env.BondLength / 2;

                Vector diffPerp = new Vector();

                // Rotating vectorDiff by 90 degrees gives (-Y, X); ScaleTo sets it to threshold,
                // half a bond length.
                diffPerp.X = -vectorDiff.Y;
                diffPerp.Y = vectorDiff.X;

                diffPerp = diffPerp.ScaleTo(threshold);

                // Both atom positions shifted by the same perpendicular, giving the two ends of
                // the raised band.
                Point pointBeginTopPerpBond = new Point(pointBeginBond.X + diffPerp.X, pointBeginBond.Y + diffPerp.Y);

                Point pointEndTopPerpBond = new Point(pointEndBond.X + diffPerp.X, pointEndBond.Y + diffPerp.Y);

                double dist = GeometricOperations.Distance(pointBeginLeftBond, pointBeginBond);

                double rectAngleInRadians = GeometricOperations.DegreesToRadians(rectangleAngle);

                // The half width at the begin atom, divided by sin 45 degrees. For example, a half
                // width of 1 gives a displacement of about 1.414.
                double displacement = dist / Math.Sin(rectAngleInRadians);

                // The begin-side band corners lie along the 45 degree direction, the end-side
                // corners along 135 degrees.
                Point pointRectLeftLBeginBond = GeometricOperations.Offset(pointBeginTopPerpBond, rectAngleInRadians, displacement);
                Point pointRectRightLBeginBond = GeometricOperations.Offset(pointBeginTopPerpBond, rectAngleInRadians, -displacement);

                rectAngleInRadians += Math.PI / 2;

                Point pointRectLeftLEndBond = GeometricOperations.Offset(pointEndTopPerpBond, rectAngleInRadians, displacement);
                Point pointRectRightLEndBond = GeometricOperations.Offset(pointEndTopPerpBond, rectAngleInRadians, -displacement);

                // All four side points are then moved by the gap between the atom position and its
                // centre join point, along bondAngle minus 90 degrees.
                double distCenters = GeometricOperations.Distance(pointBeginBond, pointBeginCenter);

                pointBeginLeftBond = GeometricOperations.Offset(pointBeginLeftBond, bondAngle - Math.PI / 2, distCenters);
                pointBeginRightBond = GeometricOperations.Offset(pointBeginRightBond, bondAngle - Math.PI / 2, distCenters);

                pointEndLeftBond = GeometricOperations.Offset(pointEndLeftBond, bondAngle - Math.PI / 2, distCenters);
                pointEndRightBond = GeometricOperations.Offset(pointEndRightBond, bondAngle - Math.PI / 2, distCenters);

                Quadrant bondQuadrant = GeometricOperations.quadrant(pointBeginBond.X, pointBeginBond.Y, pointEndBond.X, pointEndBond.Y);

                // Both groups keep the band corners in the same order and swap the left and right
                // side points, giving a different path through the same eight points.
                if(bondQuadrant == Quadrant.Second || bondQuadrant == Quadrant.First)
                {
                    bondPoints.Add(pointBeginLeftBond);
                    bondPoints.Add(pointRectLeftLBeginBond);
                    bondPoints.Add(pointRectLeftLEndBond);
                    bondPoints.Add(pointEndRightBond);

                    bondPoints.Add(pointEndLeftBond);
                    bondPoints.Add(pointRectRightLEndBond);
                    bondPoints.Add(pointRectRightLBeginBond);
                    bondPoints.Add(pointBeginRightBond);
                }
                else
                {
                    bondPoints.Add(pointBeginRightBond);
                    bondPoints.Add(pointRectLeftLBeginBond);
                    bondPoints.Add(pointRectLeftLEndBond);
                    bondPoints.Add(pointEndLeftBond);

                    bondPoints.Add(pointEndRightBond);
                    bondPoints.Add(pointRectRightLEndBond);
                    bondPoints.Add(pointRectRightLBeginBond);
                    bondPoints.Add(pointBeginLeftBond);
                }
            }
            else
            {
                bondPoints = GetBondLinearPoints();
            }

            return bondPoints;
        }

        /// <summary>
        /// Six join-point fields, in begin left, centre, right then end left, centre, right order;
        /// InitializeBondJoinPoints must have run first.
        /// </summary>
        private List<Point> GetBondLinearPoints()
        {
            List<Point> bondPoints = new List<Point>();

            bondPoints.Add(pointBeginLeft);

            bondPoints.Add(pointBeginCenter);

            bondPoints.Add(pointBeginRight);

            bondPoints.Add(pointEndLeft);

            bondPoints.Add(pointEndCenter);

            bondPoints.Add(pointEndRight);

            return bondPoints;
        }

        private static double WEDGED_WIDTH_PROPORTION = 1.5;
        /// <summary>
        /// Degrees per radian, 180 divided by pi.
        /// </summary>
        private static double theDEGperRAD = 57.29577951308232;
        /// <summary>
        /// Square root of 2, used in the Staggered length test.
        /// </summary>
        private static double theSQRT2 = 1.4142135623730951;
        /// <summary>
        /// In degrees; converted to radians for the bridge corner offsets.
        /// </summary>
        private static double rectangleAngle = 45;
        /// <summary>
        /// Divisor in degrees for the bridged angle test.
        /// </summary>
        private static double littleAngle = 175;
    }
}
