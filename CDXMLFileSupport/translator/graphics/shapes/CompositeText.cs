/*
 * Holds lines of text as Text children of a composite, plus justification, alignment, rotation and
 * line height. Its bounds are not computed from the lines but supplied from outside through
 * SetBoundingBox, as TextBuilder does from its configuration.
 */
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	/// <summary>
	/// Summary description for CompositeText.
	/// </summary>
	public class CompositeText : CompositeShape {

		/// <summary>
		/// Both default to the left value, 0, read from Text's constants when the object is
		/// created.
		/// </summary>
		private int myJustification = Text.theLeftJustification;
		private int myAlignment = Text.theLeftAlignment;
		private int myRotationAngle;
		private double myLineHeight;
		private BoundingBox myBoundingBox;

		public CompositeText() {
		}

		public void AddLine(Text line) {
			AddShape(line);
		}

		public void InsertLine(int index, Text line) {
			AddShape(index, line);
		}

		public override BoundingBox GetBoundingBox() {
			// Null until SetBoundingBox has been called.
			return myBoundingBox;
		}

		public void SetBoundingBox(BoundingBox boundingBox) {
			myBoundingBox = boundingBox;
		}

		public int Justification {
			get {
				return myJustification;
			}
			set {
				myJustification = value;
			}
		}

		public int Alignment {
			get {
				return myAlignment;
			}
			set {
				myAlignment = value;
			}
		}

		public int RotationAngle {
			get {
				return myRotationAngle;
			}
			set {
				myRotationAngle = value;
			}
		}

		public double LineHeight {
			get {
				return myLineHeight;
			}
			set {
				myLineHeight = value;
			}
		}
	}
}
