/*
 * Creates an EmbeddedObject from an ImageConfiguration, copying z-order, image name and data,
 * corner, size and rotation settings field by field; ImageConfiguration names this class as its
 * builder, so ShapeBuilderFactory creates it for such configurations.
 */
using System;
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Builds Embedded Object.
	/// </summary>
	public class ImageBuilder : ShapeBuilder {

		public ImageBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			// Throws InvalidCastException if given any other configuration type.
			ImageConfiguration configuration = (ImageConfiguration)Configuration;
			EmbeddedObject embeddedObject = new();
			embeddedObject.ZOrder = configuration.ZOrder;
			embeddedObject.ImageName = configuration.ImageName;
			embeddedObject.ImageBytes = configuration.ImageBytes;
			embeddedObject.CornerPoint = configuration.CornerPoint;
			embeddedObject.Width = configuration.Width;
			embeddedObject.Height = configuration.Height;
			embeddedObject.IsRotate = configuration.IsRotate;
			embeddedObject.RotationAngle = configuration.RotationAngle;
			embeddedObject.RotationCenter = configuration.RotationCenter;
			return embeddedObject;
		}
	}
}
