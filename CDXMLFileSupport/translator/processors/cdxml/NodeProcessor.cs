/*
 * Converts one CDXML node element into a drawable shape configuration. Configure caches the node's
 * coordinates and optional NodeType, so it must run before Process. Process then tries its cases
 * in a fixed order: HDot/HDash marks first, then an ExternalConnectionType symbol (PolymerBead,
 * Wavy, Star or Diamond), then VariableAttachment or unbonded MultiAttachment crosses. It stores
 * the chosen shape in ResultingConfiguration, and leaves it unset when no case matches.
 * FindHDashDirection helps the HDash case by reading the bonds joined to the node, and Cleanup
 * clears the cached state between elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using translator.cdxml;
using translator.graphics;
using translator.graphics.gradients;
using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using CDPoint = translator.utils.Point;
using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Handles parsing the Node tag from CDXML files
	/// </summary>
	public class NodeProcessor<E> : CDXMLProcessor<E> where E : translator.Environment
	{
		/// <summary>
		/// These proportions scale the environment's label font size into symbol sizes; with a
		/// label size of 10, a symbol spans 7.5 before the stroke allowance is added.
		/// </summary>
		private const double POLYMER_BEAD_FONT_SIZE_PROPORTION = 0.75;
		public const double DIAMOND_FONT_SIZE_PROPORTION = 0.75;
		private const String STAR_SYMBOL_FONT = "Times New Roman";
		private const String STAR_CHARACTER = "*";
		private const int FONT_SIZE_DEFAULT = 10;
		/// <summary>
		/// This is the channel sum 765, which the polymer bead case compares against Blue+Green+Red
		/// to decide between a flat fill and a gradient.
		/// </summary>
		private const int FULL_WHITE_COLOR = 255 + 255 + 255;
		/// <summary>
		/// Set in Configure and read by Process and FindHDashDirection, so both need Configure to
		/// have run for the same element.
		/// </summary>
		private Point position;
		/// <summary>
		/// Used to store the NodeType attribute
		/// </summary>
		private String nodeType;

		/// <summary>
		/// Main builder, so far we take each node and convert it to a configuration
		/// </summary>
		public NodeProcessor()
		{
		}
		/// <summary>
		/// Configure all the variables that we need from the element to send to the configuration
		/// </summary>		
		protected override void Configure()
		{
			base.Configure();
			// The cast goes through object because C# rejects a direct cast from the type
			// parameter E to an unrelated class. It throws InvalidCastException if the environment
			// is not a CDXMLEnvironment.
			CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;
			translator.ParsedElement element = Element;

			position = ParseCoords(environment.GetCoords(element.Id), null);

			// When NodeType is absent, nodeType stays null, and the attachment case in Process is
			// skipped.
			if (element.HasAttribute("NodeType"))
			{
				nodeType = element.GetAttribute("NodeType");
			}
		}

		protected override void Cleanup()
		{
			// Configure assigns nodeType only when the attribute exists, so clearing it here keeps
			// the next node from inheriting this one's type.
			position = null;
			nodeType = null;

			base.Cleanup();
		}

		/// <summary>
		/// Configure all the variables in which we are
		/// intersted and, if there is a configuration,
		/// add it to the ReadConfiguration field.
		/// </summary>
		protected override void Process()
		{
			translator.ParsedElement element = Element;
			CDXMLEnvironment environment = (CDXMLEnvironment)(object)(Environment);
			double diameter;
			// Each attribute matches only when it equals "Yes", ignoring case. This case takes
			// priority over any ExternalConnectionType or NodeType on the same node.
			if (element.HasAttribute("HDot") && StringUtils.EqualsIgnoreCase(element.GetAttribute("HDot"), "Yes")
				|| element.HasAttribute("HDash") && StringUtils.EqualsIgnoreCase(element.GetAttribute("HDash"), "Yes"))
			{
				// The mark size is 2.5 × lineWidth, so a line width of 1 gives 2.5. If both
				// attributes are "Yes", only the dot is drawn.
				diameter = 5 * lineWidth / 2;
				if (element.HasAttribute("HDot") && StringUtils.EqualsIgnoreCase(element.GetAttribute("HDot"), "Yes"))
				{
					CircleConfiguration circle = new CircleConfiguration(position, diameter);
					circle.IsFill = true;
					circle.Color = this.color;
					circle.StrokeWidth = 0;
					circle.ZOrder = zOrder;
					ResultingConfiguration = circle;
				}
				else if (element.HasAttribute("HDash") && StringUtils.EqualsIgnoreCase(element.GetAttribute("HDash"), "Yes"))
				{
					List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
					// The direction is +1 or -1 and flips the sign of every vertical offset below.
					int direction = FindHDashDirection();
					// With lineWidth 1, diameter 2.5 and direction 1, begin is at (x-1.75, y+3)
					// and end is at (x+1.25, y+3), which gives a horizontal stroke 3 wide.
					Point begin = new Point(position.X - (diameter + lineWidth) / 2, position.Y + (diameter + lineWidth) * direction - lineWidth / 2);
					Point end = new Point(position.X + diameter / 2, begin.Y);
					SegmentConfiguration seg1 = new SegmentConfiguration(begin, end);
					seg1.StrokeWidth = this.lineWidth;
					seg1.Color = this.color;
					seg1.ZOrder = zOrder;
					configurations.Add(seg1);
					// The second stroke is the first one shifted by diameter×direction along the
					// π/2 angle, which yields two parallel dashes.
					Point offsetBegin = GeometricOperations.Offset(begin, Math.PI / 2, diameter * direction);
					Point offsetEnd = GeometricOperations.Offset(end, Math.PI / 2, diameter * direction);
					SegmentConfiguration seg2 = new SegmentConfiguration(offsetBegin, offsetEnd);
					seg2.StrokeWidth = this.lineWidth;
					seg2.Color = this.color;
					seg2.ZOrder = zOrder;
					configurations.Add(seg2);
					CompositeShapeConfiguration ret = new CompositeShapeConfiguration("HDash" + element.Id, configurations);
					ret.ZOrder = zOrder;
					ResultingConfiguration = ret;
				}
			}
			else if (element.HasAttribute("ExternalConnectionType") && !element.GetAttribute("ExternalConnectionType").Equals("Unspecified"))
			{
				List<translator.ParsedElement> bonds = environment.GetJoinedBonds(element.Id);
				// Only the first joined bond is consulted, and an empty list throws here. That
				// bond's LineWidth and BoldWidth override the processor's own widths when present.
				translator.ParsedElement bond = bonds[0];
				double currentLineWidth;
				if (bond.HasAttribute("LineWidth"))
				{
					currentLineWidth = double.Parse(bond.GetAttribute("LineWidth"));
				}
				else
				{
					currentLineWidth = lineWidth;
				}
				double currentBoldWidth;
				if (bond.HasAttribute("BoldWidth"))
				{
					currentBoldWidth = double.Parse(bond.GetAttribute("BoldWidth"));
				}
				else
				{
					currentBoldWidth = boldWidth;
				}
				String type = element.GetAttribute("ExternalConnectionType");
				// A type other than the four handled below leaves ResultingConfiguration unset.
				if (type != null)
				{
					if (StringUtils.EqualsIgnoreCase(type, "PolymerBead"))
					{
						// With label size 10 and lineWidth 1, the size is (7.5+2)×2 = 19, and the
						// circle is built with half of it, 9.5.
						diameter = (environment.LabelFontSize * POLYMER_BEAD_FONT_SIZE_PROPORTION + this.lineWidth * 2) * 2;
						CircleConfiguration polymer = new CircleConfiguration(position, diameter / 2);
						polymer.Id = Element.Id;
						polymer.Color = this.color;
						polymer.StrokeWidth = this.lineWidth;
						polymer.ZOrder = zOrder;

						// Non-white beads get a radial gradient keyed by the element id. A white
						// bead gets a solid fill instead.
						if (color.Blue + color.Green + color.Red != FULL_WHITE_COLOR)
						{
							polymer.IsShaded = true;
							polymer.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
						}
						else
						{
							polymer.IsFill = true;
							polymer.FillColor = this.color;
						}
						ResultingConfiguration = polymer;
					}
					else if (StringUtils.EqualsIgnoreCase(type, "Wavy"))
					{
						String otherAtomRef;
						// The neighbour is whichever bond end (B or E) is not this node.
						if (bond.GetAttribute("B").Equals(element.Id))
						{
							otherAtomRef = bond.GetAttribute("E");
						}
						else
						{
							otherAtomRef = bond.GetAttribute("B");
						}
						Point otherAtom = ParseCoords(environment.GetCoords(otherAtomRef), element);
						double xdelta = position.X - otherAtom.X;
						double ydelta = position.Y - otherAtom.Y;
						double length = GeometricOperations.Distance(xdelta, ydelta);
						// These lines turn the bond vector into a unit vector. If both atoms share
						// coordinates, the length is 0 and the division yields NaN.
						xdelta /= length;
						ydelta /= length;
						// Swapping to (-y, x) rotates the unit vector 90°, so the wavy stroke runs
						// across the bond rather than along it.
						double temp = xdelta;
						xdelta = -ydelta;
						ydelta = temp;
						// This value is a half-length. With label size 10 and bond width 1 it is
						// 9.5, so the stroke runs 19 units and is centred on the node.
						diameter = environment.LabelFontSize * POLYMER_BEAD_FONT_SIZE_PROPORTION + currentLineWidth * 2;
						xdelta = xdelta * diameter;
						ydelta = ydelta * diameter;
						CDPoint begin = new CDPoint(position.X - xdelta, position.Y - ydelta);
						CDPoint end = new CDPoint(position.X + xdelta, position.Y + ydelta);
						List<SegmentConfiguration> seg = environment.GetWavySegments(begin, end, (currentBoldWidth / 2));
						SplineConfiguration spline = new SplineConfiguration(seg);
						spline.Color = this.color;
						spline.StrokeWidth = currentLineWidth;
						spline.LineCap = LineCap.Round;
						spline.ZOrder = zOrder;
						ResultingConfiguration = spline;
					}
					else if (StringUtils.EqualsIgnoreCase(type, "Star"))
					{
						// The vertical shift uses the font's ascent-to-em ratio times half of
						// FONT_SIZE_DEFAULT. For example, an ascent of 0.9 em would move the
						// baseline down 4.5 so the star sits centred on the node. The drawn size,
						// however, is LabelFontSize.
						FontFamily family = new FontFamily(STAR_SYMBOL_FONT);
						double fontAscentPixels = family.GetCellAscent(FontStyle.Regular);
						double mag = ((double)FONT_SIZE_DEFAULT * fontAscentPixels / family.GetEmHeight(FontStyle.Regular) / 2);
						double xDelta = -0.4;
						CompositeTextConfiguration config = new CompositeTextConfiguration(element.Id);
						TextConfiguration line = new TextConfiguration(position.X + xDelta, position.Y + mag, 1);
						translator.graphics.Font font = new translator.graphics.Font();
						font.Name = STAR_SYMBOL_FONT;
						font.CharSet = element.GetAttribute("CharSet");
						font.Size = environment.LabelFontSize.ToString();
						font.Style = new translator.graphics.StyleElement(environment.LabelFace);
						line.AddPart(STAR_CHARACTER, font, color);
						config.AddLine(line);
						config.Justification = TextConfiguration.theCenterJustification;
						config.ZOrder = zOrder;
						ResultingConfiguration = config;
					}
					else if (StringUtils.EqualsIgnoreCase(type, "Diamond"))
					{
						List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
						// Every part of the diamond uses one more than the bond's z-order.
						int bundleZOrder = bond.ZOrder;
						bundleZOrder++;
						// The diamond is drawn above the bond connected to it instead of below it, because drawing below would obstruct the bond.
						double symbolSide = environment.LabelFontSize * DIAMOND_FONT_SIZE_PROPORTION;
						// With label size 10 and bond width 1, the side is 7.5+2 = 9.5, so each
						// vertex lies 4.75 from the node.
						double fullSide = symbolSide + currentLineWidth * 2;
						double halfDiagon = fullSide / 2;
						CDPoint west = new CDPoint(position.X - halfDiagon, position.Y);
						CDPoint north = new CDPoint(position.X, position.Y - halfDiagon);
						CDPoint east = new CDPoint(position.X + halfDiagon, position.Y);
						CDPoint south = new CDPoint(position.X, position.Y + halfDiagon);
						// There are only three edges (west→north→east→south). The closed spline
						// supplies the fourth edge from south back to west.
						SegmentConfiguration firstHalf = new SegmentConfiguration(west, north);
						SegmentConfiguration secondHalf = new SegmentConfiguration(north, east);
						SegmentConfiguration thirdHalf = new SegmentConfiguration(east, south);
						List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
						segments.Add(firstHalf);
						segments.Add(secondHalf);
						segments.Add(thirdHalf);
						SplineConfiguration backgroundSpline = new SplineConfiguration(segments);
						backgroundSpline.Color = this.color;
						backgroundSpline.IsFill = true;
						backgroundSpline.StrokeWidth = 0;
						backgroundSpline.IsClosed = true;
						backgroundSpline.ZOrder = bundleZOrder;
						configurations.Add(backgroundSpline);
						// The attachment point rank is drawn in the environment's background
						// colour on top of the diamond filled with the node colour.
						String text = environment.GetAttachmentPointRank(element).ToString();
						String fontFamilyName = element.GetAttribute("Font");
						System.Drawing.Drawing2D.GraphicsPath path = environment.CreateTextLayout(text, position.X, position.Y, fontFamilyName, 0, (float)symbolSide, 0.0);

						// The Font attribute must name an installed family; otherwise FontFamily
						// throws.
						FontFamily family = new FontFamily(element.GetAttribute("Font"));
						double fontAscentPixels = family.GetCellAscent(FontStyle.Regular);
						// mag is half of the symbol size scaled by ascent/em height, which drops
						// the baseline so the digit sits centred vertically. xDelta nudges it
						// slightly left.
						double mag = (symbolSide * fontAscentPixels / family.GetEmHeight(FontStyle.Regular));
						double xDelta = -0.2;
						mag /= 2;

						CompositeTextConfiguration config = new CompositeTextConfiguration(element.Id);
						TextConfiguration line = new TextConfiguration(position.X + xDelta, position.Y + mag, 1);
						translator.graphics.Font font = new translator.graphics.Font();
						font.Name = fontFamilyName;
						font.Size = symbolSide.ToString();
						font.Style = new translator.graphics.StyleElement(environment.LabelFace);
						font.CharSet = element.GetAttribute("CharSet");
						line.AddPart(text, font, ConvertColor(environment.BackgroundColor));
						config.Justification = TextConfiguration.theCenterJustification;
						config.ZOrder = bundleZOrder;
						config.AddLine(line);
						configurations.Add(config);

						CompositeShapeConfiguration ret = new CompositeShapeConfiguration("Diamond" + element.Id, configurations);
						ret.ZOrder = bundleZOrder;
						ResultingConfiguration = ret;
					}
				}
			}
			else if (nodeType != null && (StringUtils.EqualsIgnoreCase(nodeType, "VariableAttachment")
				|| (StringUtils.EqualsIgnoreCase(nodeType, "MultiAttachment") && !environment.HasNodeAttachedBonds(element.Id))))
			{
				List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();

				if (StringUtils.EqualsIgnoreCase(nodeType, "VariableAttachment"))
				{
					// Only VariableAttachment gets the filled anchor dot, which is 2×lineWidth in
					// size.
					diameter = lineWidth * 2;
					CircleConfiguration anchor = new CircleConfiguration(position, diameter);
					anchor.IsFill = true;
					anchor.StrokeWidth = 0;
					configurations.Add(anchor);
				}
				double offset = -lineWidth / 2;
				Point direction = position.Add(new Point(offset, offset));
				double halfSide = lineWidth * 2;
				// Each diagonal endpoint at (±2√3w, ±2w) lies 4w from the centre at 30°, matching
				// the vertical arm's 4w. The three lines are therefore 60° apart.
				double apothema = lineWidth * 2 * Math.Sqrt(3);
				SegmentConfiguration vertical = new SegmentConfiguration(new Point(direction.X, direction.Y - halfSide * 2), new Point(direction.X, direction.Y + halfSide * 2));
				vertical.StrokeWidth = lineWidth;
				SegmentConfiguration seg2 = new SegmentConfiguration(new Point(direction.X - apothema, direction.Y - halfSide), new Point(direction.X + apothema, direction.Y + halfSide));
				seg2.StrokeWidth = lineWidth;
				SegmentConfiguration seg1 = new SegmentConfiguration(new Point(direction.X - apothema, direction.Y + halfSide), new Point(direction.X + apothema, direction.Y - halfSide));
				seg1.StrokeWidth = lineWidth;
				configurations.Add(vertical);
				configurations.Add(seg2);
				configurations.Add(seg1);
				// The colour is set on the composite rather than on its segments, and the id
				// combines the node type with the element id.
				CompositeShapeConfiguration ret = new CompositeShapeConfiguration(nodeType + element.Id, configurations);
				ret.ZOrder = zOrder;
				ret.Color = this.color;
				ResultingConfiguration = ret;
			}
		}

		/// <summary>
		/// Calculates whether the Hdash should be drawn above or below the join-point
		/// Based on performing mathematical operations on the element ids' coordinates
		/// </summary>
		/// <returns>
		/// Positive number indicates that it should be drawn below, negative above
		/// </returns>
		private int FindHDashDirection()
		{
			translator.ParsedElement element = Element;
			CDXMLEnvironment environment = (CDXMLEnvironment)(object)(Environment);

			// These hold the steepest absolute slope found toward neighbours with smaller Y and
			// with larger-or-equal Y.
			double straightUp = 0;
			double straightDown = 0;
			int direction = 1;
			List<translator.ParsedElement> bonds = environment.GetJoinedBonds(element.Id);

			foreach (translator.ParsedElement tempBond in bonds)
			{
				String otherAtomRef;
				if (tempBond.GetAttribute("B").Equals(element.Id))
				{
					otherAtomRef = tempBond.GetAttribute("E");
				}
				else
				{
					otherAtomRef = tempBond.GetAttribute("B");
				}
				CDPoint otherAtom = ParseCoords(environment.GetCoords(otherAtomRef), element);
				double xDelta = otherAtom.X - position.X;
				double yDelta = otherAtom.Y - position.Y;
				// A vertical bond has no finite slope, so it is given the sentinel 9999999 and the
				// loop stops. Bonds after it are not examined.
				if (xDelta == 0)
				{
					if (yDelta < 0)
					{
						straightUp = 9999999;
					}
					else
					{
						straightDown = 9999999;
					}
					break;
				}
				double slope = GeometricOperations.Slope(position.X, position.Y, otherAtom.X, otherAtom.Y);
				double absSlope = Math.Abs(slope);
				if (yDelta < 0)
				{
					if (absSlope > straightUp)
					{
						straightUp = absSlope;
					}
				}
				else
				{
					if (absSlope > straightDown)
					{
						straightDown = absSlope;
					}
				}
			}
			// Ties return +1, including a node with no joined bonds, where both values stay 0. A
			// single bond to a neighbour at (+1, +1) sets straightDown to 1, so the result is -1.
			if (straightUp < straightDown)
			{
				direction = -1;
			}

			return direction;
		}
	}
}
