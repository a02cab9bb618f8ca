/*
 * An ellipse given by a centre, two radii and a rotation angle; its bounds come from drawing the
 * rotated outline with System.Drawing and padding the result by the stroke width on every side.
 */
using translator.cddom.properties;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace translator.graphics.shapes {
	public class Ellipse : Shape {

		private double myRadiusX;
		private double myRadiusY;
		private double myRotationAngle;

		public Ellipse() {
		}

		public override BoundingBox GetBoundingBox() {
			// Builds the unrotated ellipse in float coordinates, rotates it about the centre, then
			// takes the axis-aligned bounds of the rotated path.
			GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
			System.Drawing.PointF center = new System.Drawing.PointF((float)this.Center.X, (float)this.Center.Y);
			graphicsPath.AddEllipse(new System.Drawing.RectangleF(new System.Drawing.PointF(center.X - (float)myRadiusX, center.Y - (float)myRadiusY), new SizeF((float)myRadiusX * 2, (float)myRadiusY * 2)));
			Matrix matrix = new Matrix();
			// RotateAt takes degrees; at 90, radii 10 and 5 give a box about 10 wide and 20 high
			// before the stroke padding.
			matrix.RotateAt((float)myRotationAngle, center);
			graphicsPath.Transform(matrix);
			System.Drawing.RectangleF boundingRectangle = graphicsPath.GetBounds();
			return new BoundingBox(new utils.Point(boundingRectangle.X - this.StrokeWidth, boundingRectangle.Y - this.StrokeWidth), boundingRectangle.Width + this.StrokeWidth * 2, boundingRectangle.Height + this.StrokeWidth * 2);
		}

		/// <summary>
		/// Qualified as utils.Point because System.Drawing also defines a Point type.
		/// </summary>
		public utils.Point Center {
			get {
				return GetPoint(0);
			}
			set {
				AddPoint(value, 0);
			}
		}

		public double RadiusX {
			get {
				return myRadiusX;
			}
			set {
				myRadiusX = value;
			}
		}

		public double RadiusY {
			get {
				return myRadiusY;
			}
			set {
				myRadiusY = value;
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
