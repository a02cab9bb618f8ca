/*
 * Draws a dxy-style orbital as four lobes around the center taken from the inherited bounding-box
 * geometry. Two opposite lobes lie along the major axis and carry the orbital's colour, either as
 * a radial gradient or as a solid fill. The other two lie along the perpendicular axis and are
 * filled with the background colour. All four lobes go into one composite shape, which becomes the
 * processor's result.
 */
using System;
using System.Collections.Generic;
using translator.utils;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.gradients;

namespace translator.processors.cdxml
{
    public class DXYOrbitalProcessor<E> : OrbitalProcessor<E>
        where E : translator.Environment
    {
        public DXYOrbitalProcessor()
            : base()
        {
            
        }

        protected override void Process()
        {
            ParsedElement element = Element;

            //Bounding box Dxy orbitals
            SplineConfiguration northEastLobe = BuildLobeSpline(center, deltaX, deltaY, true);
            // Negating both deltas points this lobe from the same center in the opposite
            // direction, so the pair spans the whole axis. Passing true selects the dxy control
            // points in BuildLobeSpline.
            SplineConfiguration southWestLobe = BuildLobeSpline(center, -deltaX, -deltaY, true);

            northEastLobe.StrokeWidth = lineWidth;
            southWestLobe.StrokeWidth = lineWidth;

            // Any type without "Filled" gets the gradient. orbitalType must be non-null here,
            // because IndexOf is called on it directly.
            if (orbitalType.IndexOf("Filled") == -1)
            {
                northEastLobe.IsShaded = true;
                northEastLobe.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
                southWestLobe.IsShaded = true;
                southWestLobe.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
            }
            else
            {
                northEastLobe.IsFill = true;
                northEastLobe.FillColor = color;
                southWestLobe.IsFill = true;
                southWestLobe.FillColor = color;
            }

            northEastLobe.Color = color;
            northEastLobe.ZOrder = zOrder;

            southWestLobe.Color = color;
            southWestLobe.ZOrder = zOrder;

            northEastLobe.Id = element.Id;
            southWestLobe.Id = element.Id;

            // Swapping the deltas and negating one turns the axis through a right angle. An axis
            // of (10, 0) gives (0, -10) for this lobe and (0, 10) for the next one.
            SplineConfiguration northWestLobe = BuildLobeSpline(center, deltaY, -deltaX, true);
            SplineConfiguration southEastLobe = BuildLobeSpline(center, -deltaY, deltaX, true);

            northWestLobe.StrokeWidth = lineWidth;
            northWestLobe.Color = color;
            northWestLobe.ZOrder = zOrder;
            // The perpendicular pair is an outline in the orbital colour with a background fill,
            // whatever the orbital type.
            northWestLobe.IsFill = true;
            northWestLobe.FillColor = backgroundColor;

            southEastLobe.StrokeWidth = lineWidth;
            southEastLobe.Color = color;
            southEastLobe.ZOrder = zOrder;
            southEastLobe.IsFill = true;
            southEastLobe.FillColor = backgroundColor;

            // The composite is named from the element id and takes the same zOrder as each lobe.
            CompositeShapeConfiguration composite = new CompositeShapeConfiguration("Orbital" + element.Id, new List<IShapeBuilderConfiguration>());
            composite.AddConfiguration(northEastLobe);
            composite.AddConfiguration(southWestLobe);
            composite.AddConfiguration(northWestLobe);
            composite.AddConfiguration(southEastLobe);
            composite.ZOrder = zOrder;

            ResultingConfiguration = composite;
        }
    }
}
