/*
 * Builds a two-lobe hybrid orbital as a composite of two lobe splines that share the element's id,
 * color and z-order. orbitalType chooses the styling. A "hybridPlus" prefix styles the first lobe
 * and a "hybridMinus" prefix styles the second: each is shaded with an oval gradient unless the
 * type contains "Filled", in which case it is filled solid with color. A lobe whose prefix does
 * not match is filled with backgroundColor.
 */
using System.Collections.Generic;
using translator.utils;
using translator.graphics.shapes.builders.configurations;
using translator.cdxml;
using System.Drawing;
using translator.graphics.gradients;

namespace translator.processors.cdxml
{
	public class HybridOrbitalProcessor<E> : OrbitalProcessor<E> where E : Environment
	{
		#region Inherited members
		protected override void Process()
		{                   
			#region Variables
			ParsedElement ele = Element;
			// The first lobe's offsets are negated and cut to two-fifths. With deltaX 50 and
			// deltaY 0, it gets (-20, 0), while the second lobe gets (50, 0).
			SplineConfiguration primaryLobe = BuildLobeSpline(center, -(2 * deltaX)/5, -(2 * deltaY)/5, false);
			SplineConfiguration secondaryLobe = null;
			
			if(orbitalType.StartsWith("hybridPlus"))
			{
				if(orbitalType.IndexOf("Filled") == -1)
				{
					primaryLobe.StrokeWidth = lineWidth;
					primaryLobe.IsShaded = true;
					primaryLobe.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
				}
				else
				{
					primaryLobe.IsFill = true;
					primaryLobe.FillColor = color;
					primaryLobe.StrokeWidth = lineWidth;
				}
			}
			else 
			{
				primaryLobe.StrokeWidth = lineWidth;
				primaryLobe.IsFill = true;
				primaryLobe.FillColor = backgroundColor;
			}
			
			primaryLobe.Color = color;
			primaryLobe.ZOrder = zOrder;
			
			secondaryLobe = BuildLobeSpline(center, deltaX, deltaY, false);
			
			if(orbitalType.StartsWith("hybridMinus"))
			{
				
				if(orbitalType.IndexOf("Filled") == -1)
				{
					secondaryLobe.StrokeWidth = lineWidth;
					secondaryLobe.IsShaded = true;
					secondaryLobe.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
				}
				else
				{
					secondaryLobe.IsFill = true;
					secondaryLobe.FillColor = color;
					// Unlike a filled first lobe, which keeps lineWidth, a filled second lobe gets
					// a stroke width of zero.
					secondaryLobe.StrokeWidth = 0;
				}				
			}
			else 
			{
				secondaryLobe.StrokeWidth = lineWidth;
				secondaryLobe.IsFill = true;
				secondaryLobe.FillColor = backgroundColor;
			}
			
			
			
			secondaryLobe.Color = color;
			secondaryLobe.ZOrder = zOrder;
			
			primaryLobe.Id = ele.Id;
			secondaryLobe.Id = ele.Id;
			CompositeShapeConfiguration resultingConfiguration = new CompositeShapeConfiguration("Orbital" + ele.Id, new List<IShapeBuilderConfiguration>());
			resultingConfiguration.AddConfiguration(primaryLobe);
			resultingConfiguration.AddConfiguration(secondaryLobe);
			
			resultingConfiguration.ZOrder = zOrder;
			#endregion
			
			ResultingConfiguration = resultingConfiguration;
		}
		#endregion
	}
}
