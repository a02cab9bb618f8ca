/*
 * Groups child shapes in insertion order; its bounds are the running union of each child's bounds,
 * and readers get a copy of the child list.
 */
using System;
using System.Collections.Generic;
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	public class CompositeShape : Shape {

		private string myId;
		private List<Shape> myShapes = new();

		public CompositeShape() {
		}

		public void AddShape(Shape shape) {
			myShapes.Add(shape);
		}

		public void AddShape(int index, Shape shape) {
			// List.Insert throws ArgumentOutOfRangeException when index is negative or greater
			// than the current count.
			myShapes.Insert(index, shape);
		}

		public override BoundingBox GetBoundingBox() {
			// Starts at null, so a composite with no children reports null bounds.
			BoundingBox bounds = null;
			foreach (Shape shape in Shapes) {
				bounds = Translator.GetUnionOfBounds(bounds, shape.GetBoundingBox());
			}
			return bounds;
		}

		public override String Id {
			get {
				return myId;
			}
			set {
				myId = value;
			}
		}

		public List<Shape> Shapes {
			get {
				// Returns a fresh list, so adding or removing here does not change the composite;
				// the shapes themselves are shared.
				return new List<Shape>(myShapes);
			}
		}
	}
}
