/*
 * One line of text made of parts, each part with its own font and colour. Fonts and colours are
 * stored in maps keyed by the part's index written as a decimal string, so the first part is "0"
 * and the second "1", and GetFont and GetColor look them up by that key.
 */
using System;
using System.Collections.Generic;
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	/// <summary>
	/// Summary description for Text.
	/// </summary>
	public class Text : Shape {

		/// <summary>
		/// Public static values for justification (0 to 3) and alignment (0 to 2); CompositeText
		/// takes the left values as its defaults.
		/// </summary>
		public static int theLeftJustification = 0;
		public static int theCenterJustification = 1;
		public static int theRightJustification = 2;
		public static int theFullJustification = 3;

		public static int theLeftAlignment = 0;
		public static int theCenterAlignment = 1;
		public static int theRightAlignment = 2;

		private int myJustification = theLeftJustification;
		private int myAlignment = theLeftAlignment;

		private List<string> myParts = new();
		private Dictionary<string, Font> myFonts = new();
		private Dictionary<string, Color> myColors = new();

		private int myRotationAngle;

		private double myWordSpacing;

		public Text() {
		}

		public void AddPart(String value, Font font, Color color) {
			myParts.Add(value);
			// Taken after the add, so the third part gets id "2".
			String id = Convert.ToString(myParts.Count - 1);
			// If Values was shortened directly, a new id can repeat an existing key and
			// Dictionary.Add throws ArgumentException.
			myFonts.Add(id, font);
			myColors.Add(id, color);
		}

		public Point GetPoint() {
			return GetPoint(0);
		}

		public void SetPoint(Point point) {
			AddPoint(point, 0);
		}

		public Font GetFont(String partId) {
			// Throws KeyNotFoundException for an id that was never added.
			return myFonts[partId];
		}

		public Color GetColor(String partId) {
			return myColors[partId];
		}

		public override BoundingBox GetBoundingBox() {
			// Always null; CompositeText carries bounds for its lines instead.
			return null;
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

		public List<string> Values {
			get {
				// Returns the live list; adding to it bypasses AddPart, leaving the new entry
				// without a font or colour.
				return myParts;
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

		public double WordSpacing {
			get {
				return myWordSpacing;
			}
			set {
				myWordSpacing = value;
			}
		}
	}
}
