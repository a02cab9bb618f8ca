using System;
using System.Collections.Generic;
using translator.utils;
using CDPoint = translator.utils.Point;
using translator.processors.cdxml;

namespace translator.processors
{
	/// <summary>
	/// Outscourcing the function getObjectTagPosition to get the OTag rectangle.
	/// This class is completely responsible on behalf of all the cdxml objects that get a TextConfig
	/// </summary>
	public abstract class ObjectTagCalculatingPosition
	{
		// The current object tag element
		private ParsedElement element;
		// Constant to maintain the version processor currently associated with an objectTag
		private static Dictionary<string, ObjectTagCalculatingPosition> calculatingPosition = new Dictionary<string, ObjectTagCalculatingPosition>();

		/// <summary>
		/// Returns the position of the TextConfiguration for a parsed element.
		/// This is only in charge RULES just for the ObjectTags in the pair {Bond -> ObjectTag}
		/// </summary>
		/// <returns>
		/// Rectangle in which the objectTag should go on
		/// </returns>
		public abstract translator.utils.Rectangle GetObjectTagPosition(double width);

		/// <summary>
		/// Set-only. GetInstance rebinds it on every call.
		/// </summary>
		public ParsedElement Element
		{
			set { element = value; }
		}

		public ObjectTagCalculatingPosition()
		{

		}

		// Static function that returns depending on the element type
		// An implementation of the calculate ObjectTag position
		public static ObjectTagCalculatingPosition GetInstance(ParsedElement element)
		{
			// Returns null for a null element or for a name with no registered calculator.
			// Instances are shared per element name and each call rebinds Element, so use the
			// result before asking again for the same name.
			ObjectTagCalculatingPosition ocp = null;
			if (element != null)
			{
				if (calculatingPosition.ContainsKey(element.Name))
					ocp = calculatingPosition[element.Name];

				if (ocp != null)
					ocp.Element = element;
			}
			return ocp;
		}

		/// <summary>
		/// Returns an object tag rectangle, in which the text config will be added
		/// </summary>
		/// <returns>
		/// Specific routine to bearings the expected position of the Objecttag outside the rectangle.
		/// </returns>
		public Rectangle GetTagRect(double tagWidth, double theta, Rectangle rectangle)
		{
			Rectangle objectTagRect = new Rectangle();
			CDPoint center = new CDPoint(rectangle.Center());
			// Fixed tag height. The separation is (int)(7.3 / 3 + 0.75) = (int)3.18 = 3.
			double tagHeight = 7.3;
			int separation = (int)(tagHeight / 3.0d + 0.75);

			double dy = rectangle.Bottom - rectangle.Top;
			double dx = rectangle.Right - rectangle.Left;
			// The sector boundary is the rectangle's diagonal angle widened by PI/12 (15 degrees).
			// For a square this gives 45 + 15 = 60 degrees.
			double adjTheta = Math.Atan2(dy, dx) + (Math.PI / 12);

			// Theta is read in [0, 2PI). This branch covers angles near 0 on either side and
			// places the tag beyond Right.
			if (theta <= adjTheta || theta > 2 * Math.PI - adjTheta)
			{
				objectTagRect.Left = rectangle.Right + Math.Cos(theta) * separation - (1 - Math.Cos(theta)) * tagWidth + 0.75;
				// The cosine guard keeps Math.Tan from blowing up when theta is near vertical.
				objectTagRect.Top = (center.Y + Math.Sin(theta) * separation) + ((Math.Abs(Math.Cos(theta)) < 0.001) ? 0 : ((Math.Tan(theta) - 1) * tagHeight / 2));
			}
			else if (theta > adjTheta && theta < Math.PI - adjTheta)
			{
				// Between the two side sectors, the tag is centred on the centre's x and placed
				// past Bottom.
				objectTagRect.Left = center.X + Math.Cos(theta) * separation - tagWidth / 2;
				objectTagRect.Top = rectangle.Bottom + Math.Sin(theta) * separation;
			}
			else if (Math.Abs(Math.PI - theta) <= adjTheta)
			{
				// For angles near PI, the tag is placed to the left of Left.
				objectTagRect.Left = rectangle.Left + Math.Cos(theta) * separation + Math.Cos(theta) * tagWidth - 0.75;
				objectTagRect.Top = (center.Y + Math.Sin(theta) * separation) - ((Math.Abs(Math.Cos(theta)) < 0.001) ? 0 : ((Math.Tan(theta) + 1) * tagHeight / 2));
			}
			else
			{
				// In the remaining sector the tag sits above Top. The sine guard keeps the
				// cotangent finite.
				objectTagRect.Left = (center.X + Math.Cos(theta) * separation) - ((Math.Abs(Math.Sin(theta)) < 0.001) ? 0 : ((Math.Cos(theta) / Math.Sin(theta)) * tagHeight)) - tagWidth / 2;
				objectTagRect.Top = rectangle.Top + Math.Sin(theta) * separation - tagHeight + 1.56;
			}
			// Height and width are applied last, so each branch only has to set Left and Top.
			objectTagRect.Bottom = objectTagRect.Top + tagHeight;
			objectTagRect.Right = objectTagRect.Left + tagWidth;

			return objectTagRect;
		}

		// the implementation of the calculatePosition is in the middle-bond of bond processor
		static ObjectTagCalculatingPosition()
		{
			// Only SolidBond elements get a calculator. GetInstance returns null for every other
			// name.
			calculatingPosition.Add("SolidBond", new ObjectTagRelatedBond());
		}

		/// <summary>
		/// Class that defines the rules to calculate the position of the objectTag which is at the end of a bond
		/// </summary>
		private class ObjectTagRelatedBond : ObjectTagCalculatingPosition
		{
			public ObjectTagRelatedBond() : base() { }

			/// <summary> 
			/// Calculates the rectangle beside the bond in which the object tag should be drawn
			/// </summary>
			/// <returns>
			/// The object tag rectangle
			/// </returns>
			public override Rectangle GetObjectTagPosition(double width)
			{
				translator.ParsedElement bond = element;
				Rectangle objectTagRect;

				Line bondLine = BondProcessor<translator.cdxml.CDXMLEnvironment>.ParseCoords(bond);

				double theta = 0; // The angle in which the tag rectangle is going to be put on

				Point midBond = new Point(bondLine.Begin.Add(bondLine.End).ByScalar(0.5));
				// Angles from the midbond to the bond heads
				double firstTheta = Math.Atan2(bondLine.End.Y - midBond.Y, bondLine.End.X - midBond.X);
				double secondTheta = Math.Atan2(bondLine.Begin.Y - midBond.Y, bondLine.Begin.X - midBond.X);
				// Types of angles to put an objectTag on
				List<double> thetas = new List<double>();
				// Both bond directions, plus 6 degrees (PI/30) either side of each, go into the
				// list handed to FindLargestAngleAroundPoint.
				thetas.Add(firstTheta);
				thetas.Add(firstTheta + (Math.PI / 30));
				thetas.Add(firstTheta - (Math.PI / 30));
				thetas.Add(secondTheta);
				thetas.Add(secondTheta + (Math.PI / 30));
				thetas.Add(secondTheta - (Math.PI / 30));

				// Appendages in both ends
				ParsedElement[] begAppendages = BondProcessor<translator.cdxml.CDXMLEnvironment>.FindAppendages(bond, true);
				ParsedElement[] endAppendages = BondProcessor<translator.cdxml.CDXMLEnvironment>.FindAppendages(bond, false);

				// The end with more appendages adds one more angle to avoid
				if (endAppendages.Length < begAppendages.Length)
					thetas.Add(firstTheta + (Math.PI / 30));
				else if (endAppendages.Length > begAppendages.Length)
					thetas.Add(firstTheta - (Math.PI / 30));

				theta = GeometricOperations.FindLargestAngleAroundPoint(thetas, null);

				double width1 = 1;
				double width2 = 1;
				if (bond.HasAttribute("LineWidth"))
				{
					width1 = Double.Parse(bond.GetAttribute("LineWidth"));
					width2 = Double.Parse(bond.GetAttribute("LineWidth"));
				}

				objectTagRect = new Rectangle(midBond.Y, midBond.X, midBond.Y, midBond.X);
				// Magnitude derived from the bond line widths to calculate the rectangle in which the text should fit in
				double magnitude = (width1 + width2) / 4;
				// Prospective influence area that must be avoided by the config text, computed relative to the middle of the bond.
				// Magnitude modified by the sine/cosine of the angle of the bond
				objectTagRect.Inflate(magnitude * Math.Max(Math.Abs(Math.Sin(firstTheta)), Math.Abs(Math.Cos(firstTheta))));

				// With no LineWidth attribute the magnitude is (1 + 1) / 4 = 0.5, so the rectangle
				// grows by between about 0.35 and 0.5 depending on the bond angle before
				// GetTagRect places the tag outside it.
				return objectTagRect = GetTagRect(width, theta, objectTagRect);
			}
		}
	}
}
