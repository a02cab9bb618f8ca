/*
 * Builds a p-orbital as two lobe splines that point in opposite directions from the same center
 * and groups them into one composite configuration. The center, the lobe deltas, orbitalType,
 * lineWidth and zOrder are inherited from OrbitalProcessor. The first lobe carries the visible
 * style, and the mirrored lobe is filled with the background color.
 */
using System;

using System.Collections.Generic;

using translator;
using translator.graphics;
using translator.utils;

using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors.cdxml
{
    /**<summary>
     * This processor generates AST for the following CDXML element:
     * 
     * kCDXGraphicType_OrbitalPShape
     * </summary>
     */
    public class POrbitalProcessor<E> : OrbitalProcessor<E> where E : Environment
    {
        protected override void Process()
        {
            ParsedElement element = this.Element;
            SplineConfiguration conf1 = BuildLobeSpline(center, deltaX, deltaY, false);
            conf1.Color = Color;
            conf1.ZOrder = zOrder;
            // IndexOf is case-sensitive, so only a type name containing exactly "Filled" gets a
            // solid fill. Any other name gets a radial oval gradient keyed on the element id.
            if (orbitalType.IndexOf("Filled") == -1)
            {
                conf1.StrokeWidth = lineWidth;
                conf1.IsShaded = true;
                conf1.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
            }
            else
            {
                conf1.StrokeWidth = lineWidth;
                conf1.IsFill = true;
                conf1.FillColor = Color;
            }
            // Negating both deltas mirrors the first lobe through center, so the two lobes form
            // the opposite halves of the orbital.
            SplineConfiguration conf2 = BuildLobeSpline(center, -deltaX, -deltaY, false);
            conf2.StrokeWidth = lineWidth;
            conf2.Color = Color;
            conf2.ZOrder = zOrder;
            conf2.IsFill = true;
            conf2.FillColor = backgroundColor;

            // Both lobes share the element id, and the composite gets a distinct
            // "Orbital"-prefixed id.
            conf1.Id = element.Id;
            conf2.Id = element.Id;

            CompositeShapeConfiguration conf = new CompositeShapeConfiguration("Orbital" + element.Id, new List<IShapeBuilderConfiguration>());
            conf.AddConfiguration(conf1);
            conf.AddConfiguration(conf2);
            conf.ZOrder = zOrder;
            this.ResultingConfiguration = conf;
        }
    }
}
