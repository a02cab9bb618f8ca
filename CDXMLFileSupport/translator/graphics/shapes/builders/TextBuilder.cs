/*
 * Creates a CompositeText from a CompositeTextConfiguration: one Text child per configured line,
 * placed at the line's X and Y, with its parts copied along with their fonts and colours. Bounds
 * come from the configuration rather than from the lines.
 */
using System;
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Builds Text.
	/// </summary>
	public class TextBuilder : ShapeBuilder {

		public TextBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			CompositeText compositeText = new();
			CompositeTextConfiguration configuration = (CompositeTextConfiguration)Configuration;
			compositeText.Id = configuration.Id;
			compositeText.Justification = configuration.Justification;
			compositeText.RotationAngle = configuration.RotationAngle;
			compositeText.LineHeight = configuration.LineHeight;
			compositeText.ZOrder = configuration.ZOrder;
			compositeText.IsDisplay = configuration.IsDisplay;
			compositeText.SetBoundingBox(configuration.BoundingBox);
			foreach (TextConfiguration partConfiguration in configuration.Lines) {
				Text part = new();
				part.SetPoint(new Point(partConfiguration.X, partConfiguration.Y));
				part.WordSpacing = partConfiguration.WordSpacing;
				// Counts from 0 as TextConfiguration.AddPart does, which numbers only non-empty
				// parts, so index n finds the font and colour stored for Parts[n].
				int index = 0;
				foreach (string partString in partConfiguration.Parts) {
					string id = Convert.ToString(index++);
					part.AddPart(partString, partConfiguration.GetFont(id), partConfiguration.GetColor(id));
				}
				// Same effect as AddLine; lines keep configuration order.
				compositeText.AddShape(part);
			}
			return compositeText;
		}
	}
}
