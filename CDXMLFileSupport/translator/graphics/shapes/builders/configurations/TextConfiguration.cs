/*
 * Describes one line of text: its start position, its parts with a font and colour per part, and
 * spacing figures. Parts are numbered by position as decimal strings, and TextBuilder relies on
 * that numbering to copy each part's font and colour into a Text shape.
 */
using System;
using System.Collections.Generic;
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders.configurations {
	/// <summary>
	/// Summary description for TextConfiguration.
	/// </summary>
	public class TextConfiguration : BuilderConfiguration, IShapeBuilderConfiguration {

		/// <summary>
		/// Same values as Text's constants, with two extra alignments, above (3) and below (4).
		/// </summary>
		public static int theLeftJustification = 0;
		public static int theCenterJustification = 1;
		public static int theRightJustification = 2;
		public static int theFullJustification = 3;

		public static int theLeftAlignment = 0;
		public static int theCenterAlignment = 1;
		public static int theRightAlignment = 2;
		public static int theAboveAlignment = 3;
		public static int theBelowAlignment = 4;

		private double myX;
		private double myY;

		private List<string> myParts = new();
		private Dictionary<string, Font> myFonts = new();
		private Dictionary<string, Color> myColors = new();

		private double myWordSpacing;
		private double myWholeLineLength;
		private double myWhiteSpacesCount;

		/// <summary>
		/// Sets the builder id to TextBuilder's full name and records the start position.
		/// </summary>
		public TextConfiguration(double x, double y, int size)
			: base(typeof(translator.graphics.shapes.builders.TextBuilder).FullName) {
			myX = x;
			myY = y;
		}

		public void AddPart(string part, Font partFont, Color partColor) {
			// Empty parts are dropped without using an id, so ids stay dense: adding "", "a", "b"
			// stores "a" as "0" and "b" as "1"; a null part throws NullReferenceException.
			if (part.Length > 0) {
				myParts.Add(part);
				string id = Convert.ToString(myParts.Count - 1);
				myFonts.Add(id, partFont);
				myColors.Add(id, partColor);
			}
		}

		public Font GetFont(String id) {
			// Throws KeyNotFoundException for an unknown id.
			return myFonts[id];
		}
		public Color GetColor(String id) {
			return myColors[id];
		}

		public double X {
			get {
				return myX;
			}
			set {
				myX = value;
			}
		}

		public double Y {
			get {
				return myY;
			}
			set {
				myY = value;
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

		public double WholeLineLength {
			get {
				return myWholeLineLength;
			}
			set {
				myWholeLineLength = value;
			}
		}

		public double WhiteSpacesCount {
			get {
				return myWhiteSpacesCount;
			}
			set {
				myWhiteSpacesCount = value;
			}
		}

		/// <summary>
		/// Live list; parts added here directly get no font or colour entry, and TextBuilder's
		/// lookup for them would throw.
		/// </summary>
		public List<string> Parts {
			get {
				return myParts;
			}
		}

		/// <summary>
		/// Live map, keyed the same way as the indexes of Parts.
		/// </summary>
		public Dictionary<string, Font> Fonts {
			get {
				return myFonts;
			}
		}

		public Dictionary<string, Color> Colors {
			get {
				return myColors;
			}
		}
	}
}
