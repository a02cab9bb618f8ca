/*
 * Builds a dagger or double dagger symbol as a composite of straight segments, sized from the
 * symbol's start and end points and the line width inherited from SymbolProcessor. Process draws a
 * vertical stroke and a crossbar at Y − size around the start point, and adds a mirrored crossbar
 * at Y + size when the type is DoubleDagger in any letter case.
 */
using System;
using CDXMLFileSupport;
using translator;
using translator.cdxml;
using translator.graphics.shapes;
using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.processors;
using translator.utils;
using translator.processors.DrawingElementGreatShapeBuilders;
using System.Collections.Generic;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Processes dagger and double dagger symbols.
	/// </summary>
	public class DaggerProcessor<E> : SymbolProcessor<E> where E:Environment
	{
		protected override void Process()
		{
		    ParsedElement element = Element;

			// Strokes are 4/5 of lineWidth, the unit size is a fifth of the start–end distance,
			// and the spacing is half the line width; start (10,10), end (10,20) and lineWidth 1
			// give size 2, spacing 0.5 and stroke 0.8.
			double chargeWidth = (lineWidth*4)/ 5;
		    symbolSize = GeometricOperations.Distance(symbolStart, symbolEnd)/5;
            double spacing = (lineWidth / 2);

            // With no symbol type, nothing is assigned to ResultingConfiguration here.
            if (symbolType != null)
            {
                ICollection<IShapeBuilderConfiguration> shapesList = new List<IShapeBuilderConfiguration>();
                // Vertical stroke at the start X from Y − 2·size − spacing to Y + 2·size +
                // spacing, which is 5.5 to 14.5 in the example.
                Point topLineStart = new Point(symbolStart.X, symbolStart.Y - (2 * symbolSize) - spacing);
                Point topLineEnd = new Point(symbolStart.X, symbolStart.Y + (2 * symbolSize) + spacing);
                SegmentConfiguration topLine = new SegmentConfiguration(topLineStart, topLineEnd);
                topLine.StrokeWidth = chargeWidth;
                topLine.Color = color;
                shapesList.Add(topLine);

                // The crossbar spans size + spacing on each side of X, at Y − size: y 8, x from
                // 7.5 to 12.5 in the example.
                Point lineOneStart = new Point(symbolStart.X - symbolSize - spacing, symbolStart.Y - symbolSize);
                Point lineOneEnd = new Point(symbolStart.X + symbolSize + spacing, symbolStart.Y - symbolSize);
                SegmentConfiguration lineOne = new SegmentConfiguration(lineOneStart, lineOneEnd);
                lineOne.StrokeWidth = chargeWidth;
                lineOne.Color = color;
                shapesList.Add(lineOne);

                if(symbolType != null)
                {
                    if (StringUtils.EqualsIgnoreCase(symbolType, "DoubleDagger"))
                    {
                        // Same width as the first crossbar, mirrored to Y + size (y 12 in the
                        // example).
                        Point lineTwoStart = new Point(symbolStart.X - symbolSize - spacing, symbolStart.Y + symbolSize);
                        Point lineTwoEnd = new Point(symbolStart.X + symbolSize + spacing, symbolStart.Y + symbolSize);
                        SegmentConfiguration lineTwo = new SegmentConfiguration(lineTwoStart, lineTwoEnd);
                        lineTwo.StrokeWidth = chargeWidth;
                        lineTwo.Color = color;
                        shapesList.Add(lineTwo);
                    }
                }

                // Color is set on each segment; the composite only receives a z order.
                CompositeShapeConfiguration charge = new CompositeShapeConfiguration("Charge" + element.Id, shapesList);
                charge.ZOrder = ZOrder;

                // Configure results
                ResultingConfiguration = charge;
            }

		}
	}
}
