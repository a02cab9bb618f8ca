/*
 * Draws a dative bond as a filled arrow from the begin join points to the end centre.
 * InitializeBondJoinPoints takes the begin join points, pushes them along the bond by any
 * attachment offset and stores them with the end point. Process sizes the head from the
 * environment line width, builds a tapering shaft polygon plus an arrow-head shape, and cuts in
 * crossing bonds. Cleanup clears the stored points so no state carries over between elements.
 */
using System.Collections.Generic;
using System.Drawing;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using Utils = translator.utils;

namespace translator.processors.cdxml
{
    public class DativeBondProcessor<E> : BondProcessor<E> where E : Environment
    {
        private const string ORIGINAL_LINE = "Original Line";
        public const double ARROW_CENTER_SIZE = 8.75;
        public const double ARROW_HEAD_SIZE = 10;
        public const double ARROW_HEAD_WIDTH = 2.5;

        private Utils.Point bondLeftPoint;
        private Utils.Point bondCenterPoint;
        private Utils.Point bondRightPoint;
        private Utils.Point endPoint;

        private double originalAngle;

        public DativeBondProcessor() : base()
        {
        }

        /// <summary>
        /// Resets the stored points and angle to null and 0 so the next element starts without
        /// them.
        /// </summary>
        override protected void Cleanup()
        {
            this.bondLeftPoint = null;
            this.bondCenterPoint = null;
            this.bondRightPoint = null;
            this.endPoint = null;
            this.originalAngle = 0;
        }

        /// <summary>
        /// Declared with new, so this version runs only through calls made on this type, such as
        /// the one in Process. The four points are set only when the environment has begin join
        /// results for this element.
        /// </summary>
        new protected void InitializeBondJoinPoints()
        {
            CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;
            base.InitializeBondJoinPoints();
            if (cdxmlEnvironment.GetBondJoinPointBeginResults(Element.Id) != null)
            {
                this.bondLeftPoint = pointBeginLeft;
                this.bondCenterPoint = pointBeginCenter;
                this.bondRightPoint = pointBeginRight;

                this.originalAngle = Utils.GeometricOperations.Angle(pointBeginCenter, pointEndCenter);
                if (attachmentPointOffsetBegin != 0)
                {
                    // A non-zero attachment offset moves all three begin points the same distance
                    // along the begin-to-end direction.
                    this.bondLeftPoint = Utils.GeometricOperations.Offset(this.bondLeftPoint, this.originalAngle, attachmentPointOffsetBegin);
                    this.bondCenterPoint = Utils.GeometricOperations.Offset(this.bondCenterPoint, this.originalAngle, attachmentPointOffsetBegin);
                    this.bondRightPoint = Utils.GeometricOperations.Offset(this.bondRightPoint, this.originalAngle, attachmentPointOffsetBegin);
                }
                this.endPoint = new Utils.Point(this.pointEndCenter.X, this.pointEndCenter.Y);
            }
        }

        override protected void Process()
        {
            IShapeBuilderConfiguration resultingConfiguration = null;
            ParsedElement element = Element;
            if (element.HasAttribute("E")
                && element.HasAttribute("B")
                && element.HasAttribute("Display"))
            {
                List<Utils.Point> triangulePoints = new List<Utils.Point>();
                CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;
                InitializeBondJoinPoints();
                // Sizes scale with the environment line width. For example, with a width of 0.6,
                // centerSize is 5.25, so baseTip sits 5.25 back from the end. headTip is scaled by
                // 10 / 8.75 from the end, which puts it 6.0 back.
                double headSize = ARROW_HEAD_WIDTH * cdxmlEnvironment.LineWidth;
                double centerSize = ARROW_CENTER_SIZE * cdxmlEnvironment.LineWidth;
                double angle = Utils.GeometricOperations.Angle(bondCenterPoint, endPoint);
                Utils.Point baseTip = Utils.GeometricOperations.Offset(endPoint, angle, -centerSize);
                Utils.Point headTip = baseTip.Subtract(endPoint).ByScalar(System.Math.Abs(ARROW_HEAD_SIZE / ARROW_CENTER_SIZE)).Add(endPoint);
                // The neck is lineWidth wide, centred on baseTip and perpendicular to the bond.
                Utils.Point headLeft = Utils.GeometricOperations.Offset(baseTip, angle + (System.Math.PI / 2), lineWidth / 2);
                Utils.Point headRight = Utils.GeometricOperations.Offset(baseTip, angle + (System.Math.PI / 2), -lineWidth / 2);

                // The shaft polygon tapers from the three begin join points to the narrow neck at
                // baseTip.
                triangulePoints.Add(headLeft);
                triangulePoints.Add(bondLeftPoint);
                triangulePoints.Add(bondCenterPoint);
                triangulePoints.Add(bondRightPoint);
                triangulePoints.Add(headRight);

                List<IShapeBuilderConfiguration> shapes = new List<IShapeBuilderConfiguration>();
                shapes.Add(ArrowHeadConfiguration.GetArrowHeadShape(baseTip, endPoint, headTip, headSize, angle, 0, false, false));
                shapes.Add(new SplineConfiguration(triangulePoints, true));
                resultingConfiguration = new CompositeShapeConfiguration("Arrow", shapes);

                // Crossing bonds are applied to the whole arrow through a Region, which then
                // replaces the composite.
                List<ParsedElement> crossBonds = cdxmlEnvironment.GetCrossBonds(Element.Id);
                if (crossBonds != null)
                {
                    Region bondRegion = CreateBondRegionFromConfigurations(resultingConfiguration);
                    foreach (ParsedElement crossBond in crossBonds)
                        bondRegion = CrossBondProcess(bondRegion, crossBond);
                    resultingConfiguration = CreateConfigurationFromRegion(bondRegion);
                }
                resultingConfiguration.IsFill = true;
                resultingConfiguration.Color = Color;
                resultingConfiguration.ZOrder = ZOrder;
                ResultingConfiguration = resultingConfiguration;
            }
        }
    }
}
