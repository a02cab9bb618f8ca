/*
 * Draws a bond as a dashed line, or hands a centred dashed double bond to DoubleBondProcess. In
 * the single-line path, closed caps are built at each end from the join points and dashes fill the
 * gap between them. For order 2 or 1.5 in that path, double-bond shapes are appended as well. Any
 * crossing bonds are then cut in through a System.Drawing Region. All shapes end up in one filled
 * composite in the bond's colour.
 */
using System.Collections.Generic;
using System.Drawing;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using Utils = translator.utils;

namespace translator.processors.cdxml
{
    public class DashBondProcessor<E> : BondProcessor<E> where E : Environment
    {
        private const string BEGIN_BOND_LINE = "Begin Bond Line";
        private const string END_BOND_LINE = "End Bond Line";

        public DashBondProcessor() : base()
        {
        }

        /// <summary>
        /// The join points are recalculated right after the base sets them up, so Process measures
        /// caps and dashes from the adjusted points.
        /// </summary>
        override protected void InitializeBondJoinPoints()
        {
            base.InitializeBondJoinPoints();
            RecalculateBondJoinPoints();
        }

        override protected void Process()
        {
            ParsedElement element = Element;
            CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;
            // Without both the B and Display attributes nothing is built and
            // ResultingConfiguration is not set here.
            if (element.HasAttribute("B")
                            && element.HasAttribute("Display"))
            {
                InitializeBondJoinPoints();
                List<IShapeBuilderConfiguration> shapes = new List<IShapeBuilderConfiguration>();
                string display = element.GetAttribute("Display");
                // A dashed, centred bond of order 2 or 1.5 with a Display2 attribute is drawn
                // entirely by DoubleBondProcess. Every other case draws a dashed single line.
                if (display != null && Utils.StringUtils.EqualsIgnoreCase(display, "Dash")
                    && element.HasAttribute("Display2")
                    && display != null && Utils.StringUtils.EqualsIgnoreCase(display, "Dash")
                    && doublePosition == CENTER_DOUBLE_POSITION && (Order.Equals("2") || Order.Equals("1.5")))
                {
                    shapes.AddRange(DoubleBondProcess());

                }
                else
                {
                    double pointBeginCenterX = pointBeginCenter.X;
                    double pointBeginCenterY = pointBeginCenter.Y;

                    double pointEndCenterX = pointEndCenter.X;
                    double pointEndCenterY = pointEndCenter.Y;

                    double biggerBondJoint = 0;
                    double firstBondJoint = 0;
                    double secondBondJoint = 0;

                    // Measures how far the join reaches into the bond. Each side point's distance
                    // times the cosine of its angle from the bond direction is its projection onto
                    // the bond, and the larger of the left and right projections is kept. An
                    // unjoined end keeps 0.
                    if (cdxmlEnvironment.IsEndJoined(element))
                    {
                        biggerBondJoint = System.Math.Abs(Utils.GeometricOperations.Distance(pointEndCenter, pointEndLeft)
                            * System.Math.Cos(Utils.GeometricOperations.Angle(pointEndCenter, pointEndLeft) - Utils.GeometricOperations.Angle(pointEndCenter, pointBeginCenter)));
                        secondBondJoint = System.Math.Abs(Utils.GeometricOperations.Distance(pointEndCenter, pointEndRight)
                            * System.Math.Cos(Utils.GeometricOperations.Angle(pointEndCenter, pointEndRight) - Utils.GeometricOperations.Angle(pointEndCenter, pointBeginCenter)));
                        if (secondBondJoint > biggerBondJoint)
                        {
                            biggerBondJoint = secondBondJoint;
                        }
                    }
                    if (cdxmlEnvironment.IsBeginJoined(element))
                    {
                        firstBondJoint = System.Math.Abs(Utils.GeometricOperations.Distance(pointBeginCenter, pointBeginLeft)
                            * System.Math.Cos(Utils.GeometricOperations.Angle(pointBeginCenter, pointBeginLeft) - Utils.GeometricOperations.Angle(pointBeginCenter, pointEndCenter)));
                        secondBondJoint = System.Math.Abs(Utils.GeometricOperations.Distance(pointBeginCenter, pointBeginRight)
                            * System.Math.Cos(Utils.GeometricOperations.Angle(pointBeginCenter, pointBeginRight) - Utils.GeometricOperations.Angle(pointBeginCenter, pointEndCenter)));

                        if (secondBondJoint > firstBondJoint)
                        {
                            firstBondJoint = secondBondJoint;
                        }
                    }
                    // Each cap reaches HashSpacing plus the join projection into the bond, so
                    // dashes begin past the join.
                    Utils.Point beginOffset = Utils.GeometricOperations.Offset(pointBeginCenterX, pointBeginCenterY, bondAngle, HashSpacing + firstBondJoint);
                    Utils.Point endOffset = Utils.GeometricOperations.Offset(pointEndCenterX, pointEndCenterY, bondAngle, -HashSpacing - biggerBondJoint);
                    Utils.GeometricLine beginBondLine = new Utils.GeometricLine(BEGIN_BOND_LINE, new Utils.Point(pointBeginCenterX, pointBeginCenterY), new Utils.Point(beginOffset.X, beginOffset.Y), lineWidth);
                    Utils.GeometricLine endBondLine = new Utils.GeometricLine(END_BOND_LINE, new Utils.Point(endOffset.X, endOffset.Y), new Utils.Point(pointEndCenterX, pointEndCenterY), lineWidth);

                    // The cap outline runs from the offset line's two sides back through the
                    // right, centre and left join points and is closed.
                    List<Utils.Point> beginPoints = new List<Utils.Point>();
                    beginPoints.Add(new Utils.Point(beginBondLine.LeftEnd));
                    beginPoints.Add(new Utils.Point(beginBondLine.RightEnd));
                    beginPoints.Add(pointBeginRight);
                    beginPoints.Add(pointBeginCenter);
                    beginPoints.Add(pointBeginLeft);
                    shapes.Add(new SplineConfiguration(beginPoints, true));

                    List<Utils.Point> endPoints = new List<Utils.Point>();
                    endPoints.Add(new Utils.Point(endBondLine.LeftBegin));
                    endPoints.Add(new Utils.Point(endBondLine.RightBegin));
                    endPoints.Add(pointEndLeft);
                    endPoints.Add(pointEndCenter);
                    endPoints.Add(pointEndRight);

                    double bridgeLength = Utils.GeometricOperations.Distance(pointBeginCenterX, pointBeginCenterY, pointEndCenterX, pointEndCenterY);
                    // This reduces to bridgeLength - HashSpacing minus both join projections. For
                    // example, with a bridge of 30, HashSpacing 2 and no joins: 28. Then (28 - 2)
                    // * 0.5 / 2 = 6.5 truncates to 6. The test 28 / 6 * 2 = 9.3 < 13 keeps 6. When
                    // the count is 0 and the length is positive, the double division is infinity,
                    // so the count becomes 1.
                    double hashLength = bridgeLength - (HashSpacing * 2) + HashSpacing - biggerBondJoint - firstBondJoint;
                    int numberOfHases = (int)((hashLength - HashSpacing) * 0.5 / HashSpacing);
                    if (hashLength / numberOfHases * HashSpacing >= (hashLength - HashSpacing) / 2)
                        numberOfHases++;
                    // Dashes and the end cap are added only when the space exceeds twice
                    // HashSpacing; a shorter bond keeps just the begin cap.
                    if (hashLength > HashSpacing * 2)
                    {
                        shapes.Add(new SplineConfiguration(endPoints, true));
                        // The first dash position starts half a HashSpacing back from the begin
                        // cap's far end.
                        Utils.Point offsetStartingPoint = Utils.GeometricOperations.Offset(beginBondLine.End.X, beginBondLine.End.Y, bondAngle, -(HashSpacing / 2));
                        foreach (IShapeBuilderConfiguration shapeBuilderConfiguration in CalculateDashSegment(offsetStartingPoint, bondAngle, hashLength, numberOfHases))
                            shapes.Add(shapeBuilderConfiguration);
                    }
                    if (Order.Equals("2") || Order.Equals("1.5"))
                        shapes.AddRange(DoubleBondProcess());
                }

                // When other bonds cross this one, every shape merges into one Region and each
                // crossing bond is applied in turn. The single resulting configuration then
                // replaces the shape list.
                List<ParsedElement> crossBonds = cdxmlEnvironment.GetCrossBonds(element.Id);
                if (crossBonds != null)
                {
                    Region bondRegion = CreateBondRegionFromConfigurations(shapes);
                    foreach (ParsedElement crossBond in crossBonds)
                        bondRegion = CrossBondProcess(bondRegion, crossBond);
                    shapes = new List<IShapeBuilderConfiguration>();
                    shapes.Add(CreateConfigurationFromRegion(bondRegion));
                }

                // The Display attribute value names the composite, which is filled with the bond
                // colour.
                IShapeBuilderConfiguration builder = new CompositeShapeConfiguration(element.GetAttribute("Display"), shapes);
                builder.IsFill = true;
                builder.Color = Color;
                builder.ZOrder = zOrder;
                ResultingConfiguration = builder;
            }
        }

        override protected void Cleanup()
        {
            base.Cleanup();
        }
    }
}
