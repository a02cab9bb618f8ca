/*
 * Builds the filled outline of a hollow wedge bond from a parsed CDXML bond element. Process needs
 * the E, B and Display attributes. It calls InitializeBondJoinPoints to map the inherited begin
 * and end points onto a wide end and a narrow end. It then either splits the wedge into four
 * spline pieces or, when the ends are too close together, draws one spline through all six join
 * points. If the environment reports crossing bonds, CrossBondProcess cuts each piece into regions
 * around the overlaps, and Cleanup clears the join-point fields that InitializeBondJoinPoints set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using translator.processors.cdxml;
using translator.utils;
using System.Collections.Generic;
using translator.graphics.shapes.builders.configurations;
using translator.cdxml;
using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
    /// <summary>
    /// Processes a bond. 
    /// </summary>
    public class HollowBondProcessor<E> : BondProcessor<E> where E : Environment
    {
        #region Constants
        /// <summary>
        /// Constant that represents intersection line left to left Top Node.
        /// </summary>
        private const string LEFT_LINE = "leftLine";

        /// <summary>
        /// Constant that represents intersection line right to right Lower Node.
        /// </summary>
        private const string RIGHT_LINE = "rightLine";

        /// <summary>
        /// Constant that represents minor intersection line, left to the center of widest node.
        /// </summary>
        private const string SHORT_LEFT_LINE = "shortleftLine";

        /// <summary>
        /// Constant that represents minor intersection line, right to the center of narrowest node.
        /// </summary>
        private const string SHORT_RIGHT_LINE = "shortRightLine";
        #endregion

        #region Variables
        /// <summary>
        /// Join point to define left extreme of widest node of the bond.
        /// </summary>
        private Point joinPointLeftWidestNode;

        /// <summary>
        /// Join point to define center of widest node of the bond.
        /// </summary>
        private Point joinPointCenterWidestNode;

        /// <summary>
        /// Join point to define right extreme of widest node of the bond.
        /// </summary>
        private Point joinPointRightWidestNode;

        /// <summary>
        /// Join point to define left extreme of narrowest node of the bond.
        /// </summary>
        private Point joinPointLeftNarrowestNode;

        /// <summary>
        /// Join point to define center of narrowest node of the bond.
        /// </summary>
        private Point joinPointCenterNarrowestNode;

        /// <summary>
        /// Join point to define right extreme of narrowest node of the bond.
        /// </summary>
        private Point joinPointRightNarrowestNode;
        #endregion

        #region Inherited members
        /// <summary>
        /// When any of the three attributes is missing, nothing is built. Otherwise the result is a
        /// filled CompositeShapeConfiguration named after the Display value, or named "Bond's
        /// parts" once cross bonds have been cut out.
        /// </summary>
        protected override void Process()
        {
            #region Utility variables
            IShapeBuilderConfiguration resultingConfiguration = null;
            ParsedElement ele = Element;
            CDXMLEnvironment env = (CDXMLEnvironment)(object)Environment;
            List<IShapeBuilderConfiguration> configs = null;
            string display = null;
            double distance;
            GeometricLine leftOriginalLine;
            GeometricLine rightOriginalLine;
            GeometricLine leftToCenterNarrowest;
            GeometricLine leftToCenterWidest;

            Point additionalPointSharedByConfigurationsOne;
            Point additionalPointSharedByConfigurationsTwo;
            Point additionalPointSharedByConfigurationsThree;
            List<Point> configurationLeftSideWidestPoints;
            List<Point> configurationRightSideWidestPoints;
            List<Point> configurationNarrowestSidePoints;
            SplineConfiguration leftSideWidestLine;
            SplineConfiguration rightSideWidestLine;
            SplineConfiguration narrowestLine;
            SplineConfiguration otherNarrowestLine;
            // All three attributes must be present; Display is read again inside
            // InitializeBondJoinPoints to decide which end is the wide one.
            bool goOn = ele.HasAttribute("E") &&
                        ele.HasAttribute("B") &&
                        ele.HasAttribute("Display");
            #endregion
            if (goOn){
                    #region Initializations
                    configs = new List<IShapeBuilderConfiguration>();
                    display = ele.GetAttribute("Display");
                    #endregion
                    #region Bond Configuration
                    // Must run before the distance test, because every join point used below is
                    // assigned by this call.
                    InitializeBondJoinPoints();
                    distance = GeometricOperations.Distance(joinPointCenterWidestNode, joinPointCenterNarrowestNode);
                    // The wedge is split into pieces only when its two centers are at least two
                    // line widths apart. For example, with lineWidth 1 and centers 1.5 apart, the
                    // test fails and the else branch draws a single spline.
                    if (distance >= lineWidth * 2)
                    {
                        // This line runs from the wide end's left corner to the narrow end's right
                        // corner, and the next one from the wide right corner to the narrow left
                        // corner, so the two cross between the ends. Each gets a width of twice
                        // lineWidth, and the Points are copied so the join-point objects are not
                        // shared.
                        leftOriginalLine = new GeometricLine(LEFT_LINE,
                            new Point(joinPointLeftWidestNode.X, joinPointLeftWidestNode.Y),
                            new Point(joinPointRightNarrowestNode.X, joinPointRightNarrowestNode.Y),
                            (double)lineWidth * 2);						
                        rightOriginalLine = new GeometricLine(RIGHT_LINE,
                            new Point(joinPointRightWidestNode.X, joinPointRightWidestNode.Y),
                            new Point(joinPointLeftNarrowestNode.X, joinPointLeftNarrowestNode.Y),
                            (double)lineWidth * 2);
                        // This line spans the wide end from its left corner to its center; the
                        // following one spans from that center to the wide right corner.
                        leftToCenterNarrowest = new GeometricLine(SHORT_LEFT_LINE,
                            new Point(joinPointLeftWidestNode.X, joinPointLeftWidestNode.Y),
                            new Point(joinPointCenterWidestNode.X, joinPointCenterWidestNode.Y),
                            (double)lineWidth * 2);
                        leftToCenterWidest = new GeometricLine(SHORT_RIGHT_LINE,
                            new Point(joinPointCenterWidestNode.X, joinPointCenterWidestNode.Y),
                            new Point(joinPointRightWidestNode.X, joinPointRightWidestNode.Y),
                            (double)lineWidth * 2);									
						
                        // Point one is where the RightBegin–RightEnd edge of the left crossing
                        // line meets the LeftBegin–LeftEnd edge of the right crossing line. Point
                        // two meets that same right edge with the first short line, and point
                        // three meets the right crossing line's left edge with the second short
                        // line. Each of these points is shared by exactly two of the pieces built
                        // below.
                        additionalPointSharedByConfigurationsOne = GeometricOperations.Intersection(
							leftOriginalLine.RightBegin, leftOriginalLine.RightEnd, 
							rightOriginalLine.LeftBegin, rightOriginalLine.LeftEnd);
                        additionalPointSharedByConfigurationsTwo = GeometricOperations.Intersection(
							leftOriginalLine.RightBegin, leftOriginalLine.RightEnd, 
							leftToCenterNarrowest.LeftBegin, leftToCenterNarrowest.LeftEnd);
                        additionalPointSharedByConfigurationsThree = GeometricOperations.Intersection(
							rightOriginalLine.LeftBegin, rightOriginalLine.LeftEnd, 
							leftToCenterWidest.LeftBegin, leftToCenterWidest.LeftEnd);
                        // Left piece: the narrow-end corner of the left crossing line, the narrow
                        // center, point one, point two, then back to the wide left corner.
                        configurationLeftSideWidestPoints = new List<Point>();
                        configurationLeftSideWidestPoints.Add(new Point(((Line)leftOriginalLine).End.X, ((Line)leftOriginalLine).End.Y));
                        configurationLeftSideWidestPoints.Add(new Point(joinPointCenterNarrowestNode.X, joinPointCenterNarrowestNode.Y));
                        configurationLeftSideWidestPoints.Add(new Point(additionalPointSharedByConfigurationsOne.X, additionalPointSharedByConfigurationsOne.Y));
                        configurationLeftSideWidestPoints.Add(new Point(additionalPointSharedByConfigurationsTwo.X, additionalPointSharedByConfigurationsTwo.Y));
                        configurationLeftSideWidestPoints.Add(new Point(((Line)leftOriginalLine).Begin.X, ((Line)leftOriginalLine).Begin.Y));
                        leftSideWidestLine = new SplineConfiguration(configurationLeftSideWidestPoints,true);
                        // The right piece mirrors the left one, using the right crossing line and
                        // point three in place of point two.
                        configurationRightSideWidestPoints = new List<Point>();
                        configurationRightSideWidestPoints.Add(new Point(((Line)rightOriginalLine).End.X, ((Line)rightOriginalLine).End.Y));
                        configurationRightSideWidestPoints.Add(new Point(joinPointCenterNarrowestNode.X, joinPointCenterNarrowestNode.Y));
                        configurationRightSideWidestPoints.Add(new Point(additionalPointSharedByConfigurationsOne.X, additionalPointSharedByConfigurationsOne.Y));
                        configurationRightSideWidestPoints.Add(new Point(additionalPointSharedByConfigurationsThree.X, additionalPointSharedByConfigurationsThree.Y));
                        configurationRightSideWidestPoints.Add(new Point(((Line)rightOriginalLine).Begin.X, ((Line)rightOriginalLine).Begin.Y));
                        rightSideWidestLine = new SplineConfiguration(configurationRightSideWidestPoints,true);

                        // Piece on the right half of the wide end: the wide center, the wide right
                        // corner, point three, and the LeftBegin corner of the second short line.
                        configurationNarrowestSidePoints = new List<Point>();
                        configurationNarrowestSidePoints.Add(new Point(((Line)leftToCenterWidest).Begin.X, ((Line)leftToCenterWidest).Begin.Y));
                        configurationNarrowestSidePoints.Add(new Point(((Line)leftToCenterWidest).End.X, ((Line)leftToCenterWidest).End.Y));
                        configurationNarrowestSidePoints.Add(new Point(additionalPointSharedByConfigurationsThree.X, additionalPointSharedByConfigurationsThree.Y));
                        configurationNarrowestSidePoints.Add(new Point(leftToCenterWidest.LeftBegin.X, leftToCenterWidest.LeftBegin.Y));
                        narrowestLine = new SplineConfiguration(configurationNarrowestSidePoints,true);

                        // The list variable is reused for the piece on the left half of the wide
                        // end: the wide center, the wide left corner, point two, and the LeftBegin
                        // corner of the second short line again.
                        configurationNarrowestSidePoints = new List<Point>();
                        configurationNarrowestSidePoints.Add(new Point(((Line)leftToCenterNarrowest).End.X, ((Line)leftToCenterNarrowest).End.Y));
                        configurationNarrowestSidePoints.Add(new Point(((Line)leftToCenterNarrowest).Begin.X, ((Line)leftToCenterNarrowest).Begin.Y));
                        configurationNarrowestSidePoints.Add(new Point(additionalPointSharedByConfigurationsTwo.X, additionalPointSharedByConfigurationsTwo.Y));
                        configurationNarrowestSidePoints.Add(new Point(leftToCenterWidest.LeftBegin.X, leftToCenterWidest.LeftBegin.Y));
                        otherNarrowestLine = new SplineConfiguration(configurationNarrowestSidePoints,true);

                        // Pieces go in as left, right, then the two wide-end pieces; if there are
                        // cross bonds, each is later turned into one region in this same order.
                        configs.Add(leftSideWidestLine);
                        configs.Add(rightSideWidestLine);
                        configs.Add(narrowestLine);
                        configs.Add(otherNarrowestLine);
						
                        // Extra shapes from the base class are appended only for orders "2" and
                        // "3", and only in this split branch; any other Order adds nothing.
                        if (Order.Equals("2"))
                        {
                            configs.AddRange(DoubleBondProcess());
                        }
                        else if (Order.Equals("3"))
                        {
                            configs.AddRange(TripleBondProcess());
                        }
                    }
                    else
                    {
                        // Fallback for short bonds: one spline through the wide left corner,
                        // center and right corner, followed by the narrow ones in the same order.
                        List<Point> points = new List<Point>();
                        points.Add(joinPointLeftWidestNode);
                        points.Add(joinPointCenterWidestNode);
                        points.Add(joinPointRightWidestNode);
                        points.Add(joinPointLeftNarrowestNode);
                        points.Add(joinPointCenterNarrowestNode);
                        points.Add(joinPointRightNarrowestNode);
                        configs.Add(new SplineConfiguration(points, true));
                    }
					

                    resultingConfiguration = new CompositeShapeConfiguration(ele.GetAttribute("Display"), configs);
                    #endregion
                    #region Cross bond
                    // A null list means there are no cross bonds, and the composite built above is
                    // kept. Otherwise each piece becomes a region, and the composite is replaced
                    // by the cut pieces.
                    List<ParsedElement> crossBonds = ((CDXMLEnvironment)(object)Environment).GetCrossBonds(ele.Id);
                    if (crossBonds != null)
                    {
                        List<Region> bondPartsArea = new List<Region>();
                        foreach (IShapeBuilderConfiguration config in ((CompositeShapeConfiguration)resultingConfiguration).Configurations)
                        {
                            bondPartsArea.Add(CreateBondRegionFromConfigurations(config));
                        }
                        resultingConfiguration = new CompositeShapeConfiguration("Bond's parts", CrossBondProcess(bondPartsArea, crossBonds));
                    }
                    #endregion
                    #region Final touches
                    ((CompositeShapeConfiguration)resultingConfiguration).IsFill = true;
                    ((CompositeShapeConfiguration)resultingConfiguration).Color = Color;
					((CompositeShapeConfiguration)resultingConfiguration).ZOrder = zOrder;
                    // ResultingConfiguration is assigned only here, so nothing is assigned when an
                    // attribute is missing.
                    ResultingConfiguration = resultingConfiguration;
                    #endregion
            }
        }

        /// <summary>
        /// Clears only the six join points; the inherited begin and end points are left to the base
        /// class.
        /// </summary>
        protected override void Cleanup()
        {
            joinPointLeftWidestNode = null;
            joinPointCenterWidestNode = null;
            joinPointRightWidestNode = null;
            joinPointLeftNarrowestNode = null;
            joinPointCenterNarrowestNode = null;
            joinPointRightNarrowestNode = null;
        }

        /// <summary>
        /// Calls the base initializer and RecalculateBondJoinPoints first so the inherited
        /// pointBegin and pointEnd fields are filled, then maps them. For Display
        /// "HollowWedgeBegin", the end points become the wide side and the begin points the narrow
        /// side; any other value does the reverse. Process only gets here after checking that
        /// Display exists.
        /// </summary>
        protected override void InitializeBondJoinPoints()
        {
            base.InitializeBondJoinPoints();
            string display = Element.GetAttribute("Display");
            RecalculateBondJoinPoints();
            if (display.Equals("HollowWedgeBegin"))
            {
                joinPointLeftNarrowestNode = pointBeginLeft;
                joinPointCenterNarrowestNode = pointBeginCenter;
                joinPointRightNarrowestNode = pointBeginRight;
                joinPointLeftWidestNode = pointEndLeft;
                joinPointCenterWidestNode = pointEndCenter;
                joinPointRightWidestNode = pointEndRight;			
            }
            else
            {
                joinPointLeftWidestNode = pointBeginLeft;
                joinPointCenterWidestNode = pointBeginCenter;
                joinPointRightWidestNode = pointBeginRight;
                joinPointLeftNarrowestNode = pointEndLeft;
                joinPointCenterNarrowestNode = pointEndCenter;
                joinPointRightNarrowestNode = pointEndRight;				
            }
        }
        #endregion

        #region Bond procesing methods
        /// <summary>
        /// Returns the cut pieces of the bond. Crossing elements without a B attribute are skipped.
        /// For each remaining one, the part of the bond outline under each of its overlap lines
        /// becomes its own shape, and its overlap area is removed from every bond piece. The
        /// trimmed pieces are appended after all the overlap shapes; an empty crossBonds list
        /// returns just the untouched pieces.
        /// </summary>
        protected List<IShapeBuilderConfiguration> CrossBondProcess(List<Region> bondPartsArea, List<ParsedElement> crossBonds)
        {
            List<IShapeBuilderConfiguration> configuration = new List<IShapeBuilderConfiguration>();
            foreach (ParsedElement pe in crossBonds)
            {
                if (pe.HasAttribute("B"))
                {
                   
                    // Computed once per crossing element and removed from every piece after the
                    // overlap lines are handled.
                    Region bondRegionOverlap = CreateOverlapAreaRegion(pe);
                    // A tapered quadrilateral along the bond's center line from (X1, Y1) to (X2,
                    // Y2), using the element's begin and end widths rather than the wedge pieces.
                    GeometricLine bondSimpleLine = new GeometricLine("",
                        new Point(X1, Y1),
                        new Point(X2, Y2), 
						BondProcessor<E>.GetBeginWidth(Element),
						BondProcessor<E>.GetEndWidth(Element));						
					
                    GraphicsPath bondSimpleLinePath = new GraphicsPath();
                    // The left edge is added begin to end and the right edge end to begin, so the
                    // path visits the four corners in turn, and CloseFigure joins the last corner
                    // back to the first.
                    bondSimpleLinePath.AddLine((float)bondSimpleLine.LeftBegin.X, (float)bondSimpleLine.LeftBegin.Y, (float)bondSimpleLine.LeftEnd.X, (float)bondSimpleLine.LeftEnd.Y);
                    bondSimpleLinePath.AddLine((float)bondSimpleLine.RightEnd.X, (float)bondSimpleLine.RightEnd.Y, (float)bondSimpleLine.RightBegin.X, (float)bondSimpleLine.RightBegin.Y);
                    bondSimpleLinePath.CloseFigure();
                    foreach (Line l in CreateOverlapLines(pe))
                    {						
                        // Each overlap line becomes a quadrilateral of width LineWidth, built in
                        // the same way as the bond outline.
                        GeometricLine crossGeometricLine = new GeometricLine("",
                            l.Begin,
                            l.End, LineWidth);
                        GraphicsPath crossGeometricLinePath = new GraphicsPath();
                        crossGeometricLinePath.AddLine((float)crossGeometricLine.LeftBegin.X, (float)crossGeometricLine.LeftBegin.Y, (float)crossGeometricLine.LeftEnd.X, (float)crossGeometricLine.LeftEnd.Y);
                        crossGeometricLinePath.AddLine((float)crossGeometricLine.RightEnd.X, (float)crossGeometricLine.RightEnd.Y, (float)crossGeometricLine.RightBegin.X, (float)crossGeometricLine.RightBegin.Y);
                        crossGeometricLinePath.CloseFigure();						
                        // A new Region is made for each cross line because Intersect changes the
                        // region in place; only the part of the bond outline covered by this line
                        // is kept.
                        Region auxRegion = new Region(bondSimpleLinePath);
                        auxRegion.Intersect(crossGeometricLinePath);
                        configuration.Add(CreateConfigurationFromRegion(auxRegion));
                    }
                    foreach (Region region in bondPartsArea)
                    {
                        // Exclude changes the caller's regions in place, so each later crossing
                        // element trims pieces that earlier ones have already cut.
                        region.Exclude(bondRegionOverlap);
                    }
                }
                else
                {
                    continue;
                }
            }
            // Added after all the overlap shapes, holding whatever area is left after every
            // exclusion.
            foreach (Region region in bondPartsArea)
            {
                configuration.Add(CreateConfigurationFromRegion(region));
            }
            return configuration;
        }
        #endregion
    }
}
