/*
 * Draws a hashed wedge bond whose hash outline is built with the two widths in the reverse order
 * from the begin-variant, so the wide end is at the other end of the bond. Process fixes the hash
 * count and the spacing from the bond length. It places each hash along the bond, then clips the
 * hash's ends to the left and right edges of a widening outline. The hashes become filled
 * four-point splines. If the environment lists crossing bonds for this element, the hashes are
 * turned into one Region, cut by each crossing bond, and turned back into a configuration.
 * Otherwise they are grouped under the bond's name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using translator;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.cdxml;
using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Process a hash bond end element
	/// Description: Wedged Hash End Bonds
	/// </summary>
	/// <typeparam name="E">Environment object</typeparam> 
	public class WedgeHashEndBondProcessor<E> : BondProcessor<E> where E : translator.Environment
	{
		private const string BOND_LINE = "bondLine";
		private const string WEDGED_HASH_END_BOND = "Wedged Hash End Bond";

		/// <summary>
		/// Constructor to initalize the Processor
		/// </summary>
		public WedgeHashEndBondProcessor()
		{
		}

		/// <summary>
		///   See superclass
		/// </summary>
		protected override void Process()
		{
			CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;

			IShapeBuilderConfiguration wedgeBond = null;
			List<IShapeBuilderConfiguration> shapeConfigurations = new List<IShapeBuilderConfiguration>();

			// This fills pointBeginCenter, pointEndCenter and bondAngle, which every later step
			// depends on.
			InitializeBondJoinPoints ();

			//Calculate segment counts
			double distance = 0.0;
			int segmentCount = 1;
			double normalSegmentFactor = 1.0;
			double gapSegmentFactor = 0.0;
			double segmentAngle = bondAngle + Math.PI * 0.5;
			
			double x1 = pointBeginCenter.X;
			double y1 = pointBeginCenter.Y;
			double x2 = pointEndCenter.X;
			double y2 = pointEndCenter.Y;

			double CDXMLBondDistance = GeometricOperations.Distance(x1, y1, x2, y2);	//length of line between center points
			if (CDXMLBondDistance > 0.0)
			{ 
				distance = CDXMLBondDistance - LineWidth;
				distance += HashSpacing * 0.5;

                // For example, with a length of 10, LineWidth 1 and HashSpacing 3: (10 − 1 + 1.5)
                // / 3 = 3.5. Math.Round rounds this midpoint to even, giving 4 hashes.
                segmentCount = (int)Math.Round(distance / HashSpacing);

				//length of segment as a fraction of the distance
				normalSegmentFactor = LineWidth/CDXMLBondDistance;

				// For example, with a length of 0.5 and the same widths, the count rounds to 0. It
				// becomes one hash spanning the whole bond.
				if (segmentCount <= 0)
				{
					segmentCount = 1;
					normalSegmentFactor = 1.0;
				}

				if (segmentCount > 1)
				{
					// With 4 hashes in the length-10 example: (10 − 4) / 3 / 10 = 0.2. The hashes
					// then span 0–1, 3–4, 6–7 and 9–10, so the last one ends exactly at the end
					// point.
					gapSegmentFactor = (CDXMLBondDistance - segmentCount*LineWidth)/
						(segmentCount - 1)/CDXMLBondDistance;
				}
			}

			Point wedgeBegin = new Point(x1, y1);
			Point wedgeEnd = new Point(x2, y2);

			//Add mininum width for overlapping
			double lineTotalWidth = BoldWidth * 3.0 / 2.0;
			Point bondLineBegin = new Point(wedgeBegin.X, wedgeBegin.Y);
			Point bondLineEnd = new Point(wedgeEnd.X, wedgeEnd.Y);
			// The widths are passed with lineTotalWidth first and LineWidth second, the reverse of
			// the begin-variant.
			GeometricLine bondLine = new GeometricLine(BOND_LINE, bondLineBegin, bondLineEnd, lineTotalWidth, LineWidth);


			//Create the segments as small irregularly-shaped quadrilaterals
			for (int i = 0; i < segmentCount; i++)
			{
				//Calc the segmentStart, segmentEnd, new0, and new1 points
				Point segmentStart = GeometricOperations.Offset(wedgeBegin.X, wedgeBegin.Y, bondAngle, (CDXMLBondDistance*i*(normalSegmentFactor + gapSegmentFactor)));
				// The end offset is the start offset plus one LineWidth, because
				// normalSegmentFactor × length equals LineWidth. So every hash is LineWidth long
				// along the bond.
				Point segmentEnd = GeometricOperations.Offset(wedgeBegin.X, wedgeBegin.Y, bondAngle, (CDXMLBondDistance*((i + 1)*normalSegmentFactor + i*gapSegmentFactor)));

				Point new0 = GeometricOperations.Offset(segmentStart.X, segmentStart.Y, segmentAngle, LineWidth);

				// The hash edge is the line through segmentStart perpendicular to the bond. It
				// ends where it meets the outline's left edge.
				new0 = GeometricOperations.Intersection (segmentStart.X,
				                                         segmentStart.Y,
				                                         new0.X,
				                                         new0.Y,
				                                         bondLine.LeftBegin.X,
				                                         bondLine.LeftBegin.Y,
				                                         bondLine.LeftEnd.X,
				                                         bondLine.LeftEnd.Y);

				Point new1 = GeometricOperations.Intersection (segmentStart.X,
				                                         segmentStart.Y,
				                                         new0.X,
				                                         new0.Y,
				                                         bondLine.RightBegin.X,
				                                         bondLine.RightBegin.Y,
				                                         bondLine.RightEnd.X,
				                                         bondLine.RightEnd.Y);

				Point new2 = GeometricOperations.Offset(segmentEnd.X, segmentEnd.Y, segmentAngle, LineWidth);
				new2 = GeometricOperations.Intersection (segmentEnd.X,
				                                         segmentEnd.Y,
				                                         new2.X,
				                                         new2.Y,
				                                         bondLine.LeftBegin.X,
				                                         bondLine.LeftBegin.Y,
				                                         bondLine.LeftEnd.X,
				                                         bondLine.LeftEnd.Y);


				// new2 lies on the perpendicular through segmentEnd, so this line meets the right
				// edge level with that end of the hash.
				Point new3 = GeometricOperations.Intersection(segmentEnd.X,
				                                              segmentEnd.Y,
				                                              new2.X,
				                                              new2.Y,
				                                              bondLine.RightBegin.X,
				                                              bondLine.RightBegin.Y,
				                                              bondLine.RightEnd.X,
				                                              bondLine.RightEnd.Y);
				//Create list of points for shape
				List<Point> shapePoints = new List<Point>();
				// The order left, right, right, left walks around the quadrilateral.
				shapePoints.Add(new0);
				shapePoints.Add(new1);
				shapePoints.Add(new3);
				shapePoints.Add(new2);
				
				SplineConfiguration rhsConfiguration = new SplineConfiguration(shapePoints, true);
				shapeConfigurations.Add(rhsConfiguration);
				
				rhsConfiguration.Color = Color;
				rhsConfiguration.IsFill = true;

			}
			List<ParsedElement> crossBonds = environment.GetCrossBonds(Element.Id);
			if (crossBonds != null)
			{
				// The individual hashes are combined into one Region so that each crossing bond
				// can reshape the whole bond at once.
				Region region = CreateBondRegionFromConfigurations(shapeConfigurations);

				foreach (ParsedElement crossBond in crossBonds)
				{
					region = CrossBondProcess(region, crossBond);
				}
				wedgeBond = CreateConfigurationFromRegion(region);
				ResultingConfiguration = wedgeBond;
			}
			else
			{
				// Without crossing bonds, each hash stays a separate filled spline inside the
				// composite.
				wedgeBond = new CompositeShapeConfiguration(WEDGED_HASH_END_BOND, shapeConfigurations);
			}

			wedgeBond.Color = Color;
			wedgeBond.IsFill = true;
			// These properties are applied after either branch, so the region-based result gets
			// them as well.
			wedgeBond.ZOrder = zOrder;
			
			ResultingConfiguration = wedgeBond;
		}	
	}
}
