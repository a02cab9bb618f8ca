/*
 * Draws a plasmid map region by reusing the hollow-arrow geometry of its base processor and
 * wrapping the result in a composite named "Plasmidmap". Configure reads the region start and
 * offset before the base configures the arrow. Cleanup zeroes both values before delegating to the
 * base.
 */
using System;

using System.Collections.Generic;

using translator;
using translator.graphics;
using translator.utils;
using translator.processors;

using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.gradients;

namespace translator.processors.cdxml
{
    /** <summary>
     * This processor builds a plasmid region based on the
     * CDXML element:
     * 
     * kCDXGraphicType_PlasmidMapRegion
     * </summary>
     */
    class PlasmidRegionProcessor<E> : HollowArrowProcessor<E> where E : Environment
    {
        #region Fields

        private double regionStart;
        private double regionOffset;

        #endregion

        protected override void Cleanup()
        {
            this.regionStart = 0;
            this.regionOffset = 0;
            base.Cleanup();
        }

        protected override void Configure()
        {
            // Both values are parsed before base.Configure runs. A missing or non-numeric
            // attribute makes Double.Parse throw before any arrow settings are read.
            regionStart = Double.Parse(Element.GetAttribute(CDXMLElementAttribute.RegionStart.Label()));
            regionOffset = Double.Parse(Element.GetAttribute(CDXMLElementAttribute.RegionOffset.Label()));
            base.Configure();
        }
        protected override void Process()
        {
            //Compute the points based on the current settings
            base.Process();
            // base.Process leaves the arrow in myResultingConfiguration. That arrow becomes the
            // single child of the new composite, which is then given this element's zOrder.
            IShapeBuilderConfiguration shapeConf = myResultingConfiguration;

            IList<IShapeBuilderConfiguration> outputStructures = new List<IShapeBuilderConfiguration>();
            outputStructures.Add(shapeConf);

            CompositeShapeConfiguration shapeOutputConf = new CompositeShapeConfiguration("Plasmidmap", outputStructures);
            shapeOutputConf.ZOrder = zOrder;
            this.ResultingConfiguration = shapeOutputConf;

        }
    }
}
