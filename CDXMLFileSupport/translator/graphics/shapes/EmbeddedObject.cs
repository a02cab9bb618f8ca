/*
 * Holds an image placed in the drawing: a name, its data as a string, a corner point with width
 * and height, and rotation settings. ImageBuilder fills every field from an ImageConfiguration.
 */
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	/// <summary>
	/// Summary description for EmbeddedObject.
	/// </summary>
	public class EmbeddedObject : Shape {

		private string myImageName;
		/// <summary>
		/// Image data kept as text and copied unchanged from the configuration.
		/// </summary>
		private string myImageBytes;
		private Point myCornerPoint;
		private double myWidth;
		private double myHeight;
		private bool myIsRotate;
		private Point myRotationCenter;
		private double myRotationAngle;

		public EmbeddedObject() {
		}

		public override BoundingBox GetBoundingBox() {
			// Uses only the corner and size, with no stroke padding; IsRotate, RotationCenter and
			// RotationAngle do not change the reported box.
			return new BoundingBox(CornerPoint, Width, Height);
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
