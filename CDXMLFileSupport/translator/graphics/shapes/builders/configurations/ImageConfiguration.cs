/*
 * Carries the settings for an embedded image, field for field the same as EmbeddedObject. The base
 * constructor records ImageBuilder's full type name as the builder id, which contains "Builder",
 * so ShapeBuilderFactory.GetBuilder uses it unchanged and ImageBuilder copies each value across.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders.configurations {
	/// <summary>
	/// Summary description for ImageConfiguration.
	/// </summary>
	public class ImageConfiguration : BuilderConfiguration, IShapeBuilderConfiguration {

		private string myImageName;
		/// <summary>
		/// Image data held as a string and passed to EmbeddedObject as is.
		/// </summary>
		private string myImageBytes;
		private Point myCornerPoint;
		private double myWidth;
		private double myHeight;
		/// <summary>
		/// Copied along with RotationCenter and RotationAngle; EmbeddedObject's bounding box uses
		/// none of them.
		/// </summary>
		private bool myIsRotate;
		private Point myRotationCenter;
		private double myRotationAngle;

		public ImageConfiguration()
			: base(typeof(translator.graphics.shapes.builders.ImageBuilder).FullName) {
		}

		public string ImageName {
			get {
				return myImageName;
			}
			set {
				myImageName = value;
			}
		}

		public string ImageBytes {
			get {
				return myImageBytes;
			}
			set {
				myImageBytes = value;
			}
		}

		public Point CornerPoint {
			get {
				return myCornerPoint;
			}
			set {
				myCornerPoint = value;
			}
		}

		public double Width {
			get {
				return myWidth;
			}
			set {
				myWidth = value;
			}
		}

		public double Height {
			get {
				return myHeight;
			}
			set {
				myHeight = value;
			}
		}

		public bool IsRotate {
			get {
				return myIsRotate;
			}
			set {
				myIsRotate = value;
			}
		}

		public Point RotationCenter {
			get {
				return myRotationCenter;
			}
			set {
				myRotationCenter = value;
			}
		}

		public double RotationAngle {
			get {
				return myRotationAngle;
			}
			set {
				myRotationAngle = value;
			}
		}
	}
}
