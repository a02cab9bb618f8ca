/*
 * Draws a plasmid map marker as one short radial tick that crosses the ring directly above its
 * center. Configure reads the ring radius and the center point, and Process turns them into a
 * single stroked segment inside a composite. Cleanup resets both values so that the next element
 * processed by the same instance starts empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using translator;
using translator.graphics;
using translator.utils;
using translator.processors;

using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /**<summary>
     * These processors generate AST for the following CDXML elements:
     * <ul>
     * <li>kCDXGraphicType_PlasmidMap</li>
     * <li>kCDXGraphicType_OrbitalPshape</li>
     * <li>kCDXGraphicType_PlasmidMapRegion</li>
     * </ul>
     * </summary>
     */
    public class PlasmidMapProcessor<E> : CDXMLProcessor<E> where E : Environment
    {
        private double ringRadius;
        protected double RingRadius {
            get => ringRadius;
            set => ringRadius = value;
        }

        protected Point centerPoint;
        protected Point CenterPoint {
            get => centerPoint;
            set => centerPoint = value;
        }

        protected override void Cleanup()
        {
            ringRadius = 0;
            centerPoint = null;
            base.Cleanup();
        }
        protected override void Configure()
        {
            base.Configure();
            // The stored radius is divided by 65536, so an attribute value of 3276800 gives a
            // radius of 50. A non-numeric value makes Double.Parse throw.
            ringRadius = Double.Parse(Element.GetAttribute(CDXMLElementAttribute.RingRadius.Label())) / 65536;
            centerPoint = ParseCoords(Element.GetAttribute("p"), Element);
        }
        protected override void Process()
        {
            IList<IShapeBuilderConfiguration> outputStructures = new List<IShapeBuilderConfiguration>();
            // This value sets the half-length of the tick, not its stroke width. With a radius of
            // 50 it is 2.5, so the tick runs from distance 47.5 to 52.5 along angle -π/2 from the
            // center.
            double strokeWidth = ringRadius / 20;
            Point lwPoint1 = GeometricOperations.Offset(centerPoint, -Math.PI / 2, ringRadius - strokeWidth);
            Point lwPoint2 = GeometricOperations.Offset(centerPoint, -Math.PI / 2, ringRadius + strokeWidth);

            SegmentConfiguration sConf = new SegmentConfiguration(lwPoint1, lwPoint2);
            sConf.Color = Color;
            // The tick itself is stroked with lineWidth, and the output holds only this one
            // segment.
            sConf.StrokeWidth = lineWidth;
            outputStructures.Add(sConf);

            CompositeShapeConfiguration shapeConf = new CompositeShapeConfiguration("Plasmidmap", outputStructures);
            shapeConf.ZOrder = zOrder;
            this.ResultingConfiguration = shapeConf;

        }
    }
}
