/*
 * Turns a parsed TLC plate element into one composite shape configuration named "TlcPlate".
 * Configure reads the four corner points and the origin and solvent-front fractions, and Process
 * relies on them. Process reads the display flags and builds the optional border, the dashed
 * origin and solvent-front lines and the side ticks. It then takes the TLCLane children sorted by
 * ComparatorTLCPlateProcessor and gives each a short lane mark plus one shape or image per spot,
 * placed at its Rf. Process stores each spot's size, tail and limits in fields that the spot
 * helpers then read, so those helpers only make sense during that loop; Cleanup resets every
 * field.
 */
using System;
using System.Collections.Generic;

using translator.graphics;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.cdxml;

namespace translator.processors.cdxml
{
   public class TLCPlateProcessor<E> : EmbeddedObjectProcessor<E> where E : Environment
   {
      #region constants

      /// <summary>
      /// Plate height above which side ticks are spaced at 0.10 of the origin-to-front distance
      /// instead of 0.25.
      /// </summary>
      private static int theTickSideLimit = 250;

      #endregion constants

      #region members

      /// <summary>
      /// Plate corners, filled by Configure; Process dereferences all four, so Configure must run
      /// first.
      /// </summary>
      private Point myBottomLeft = null;
      private Point myBottomRight = null;
      private Point myTopLeft = null;
      private Point myTopRight = null;
      /// <summary>
      /// Fractions of plate height: the origin line sits this far up from the bottom corners, the
      /// solvent front this far down from the top corners.
      /// </summary>
      private double mySolventFrontFraction = 0;
      private double myOriginFraction = 0;

      private Color mySpotColor = null;
      private bool myIsShowOrigin = false;
      private bool myIsShowSolventFrontFraction = false;
      private bool myIsShowBorders = false;
      private bool myIsSideTicks = false;
      private bool myIsTransparent = false;
      /// <summary>
      /// Edge directions and left-edge tilt; myWidthAngle goes through RadiansToDegrees for
      /// ellipses, so it is taken as radians.
      /// </summary>
      private double myHeightAngle = 0;
      private double myWidthAngle = 0;
      private double myTlcPlateAngle = 0;
      private double myTlcPlateHeight = 0;
      private double myTlcPlateWidth = 0;
      /// <summary>
      /// Per-spot limits computed in the lane loop of Process and read by
      /// GetSpotConfigurationTransformed to clamp the spot's width, height and tail.
      /// </summary>
      private double myMaxTail = 0;
      private double myMaxWidth = 0;
      private double myMaxHeight = 0;

      /// <summary>
      /// Size of the spot being drawn, overwritten for every spot, so the helpers always see the
      /// values of the current spot.
      /// </summary>
      private double mySpotWidth = 0;
      private double mySpotHeight = 0;
      private double mySpotTail = 0;
      #endregion members

      #region constructors

      public TLCPlateProcessor()
         : base()
      {
      }
      #endregion constructors

      #region methods

      //-----------------------------------------
      protected override void Configure()
      {
         base.Configure();

         // Each corner comes from its own attribute, parsed by ParseCoords together with the
         // element.
         myBottomLeft = CDXMLProcessor<E>.ParseCoords(Element.GetAttribute("BottomLeft"), Element);
         myBottomRight = CDXMLProcessor<E>.ParseCoords(Element.GetAttribute("BottomRight"), Element);
         myTopLeft = CDXMLProcessor<E>.ParseCoords(Element.GetAttribute("TopLeft"), Element);
         myTopRight = CDXMLProcessor<E>.ParseCoords(Element.GetAttribute("TopRight"), Element);

         // double.Parse throws when the attribute text is not a number, so both fractions are
         // required for Configure to finish.
         myOriginFraction = double.Parse(Element.GetAttribute("OriginFraction"));
         mySolventFrontFraction = double.Parse(Element.GetAttribute("SolventFrontFraction"));
      }

      //-----------------------------------------
      protected override void Cleanup()
      {
         myBottomLeft = null;
         myBottomRight = null;
         myTopLeft = null;
         myTopRight = null;

         mySolventFrontFraction = 0;
         myOriginFraction = 0;

         mySpotColor = null;
         myIsShowOrigin = false;
         myIsShowSolventFrontFraction = false;
         myIsShowBorders = false;
         myIsSideTicks = false; 
         myIsTransparent = false;
         myHeightAngle = 0;
         myWidthAngle = 0;
         myTlcPlateAngle = 0;
         myTlcPlateHeight = 0;
         myTlcPlateWidth = 0;
         myMaxTail = 0;
         myMaxWidth = 0;
         myMaxHeight = 0;

         mySpotWidth = 0;
         mySpotHeight = 0;
         mySpotTail = 0;

         // Own fields are reset before the base class cleans up its state.
         base.Cleanup();
      }

      //-----------------------------------------
      protected override void Process()
      {
         bool success = true;
         // E is generic, so the environment is cast through object; this throws
         // InvalidCastException unless it is a CDXMLEnvironment.
         CDXMLEnvironment local_environment = (CDXMLEnvironment)(object)Environment;
         ParsedElement local_element = Element;

         SplineConfiguration tlcPlateConfiguration = null; 
         List<Point> platePointsList = new List<Point>();
         List<IShapeBuilderConfiguration> listConfigurations = new List<IShapeBuilderConfiguration>();

         // Tilt of the left edge from vertical: atan2 of its horizontal run over its vertical
         // drop, so TopLeft (10,0) over BottomLeft (0,100) gives about 0.0997 rad, and 0 for an
         // upright plate with Y growing downward.
         myTlcPlateAngle = Math.Atan2(myTopLeft.X - myBottomLeft.X, myBottomLeft.Y - myTopLeft.Y);

         // Each display flag is true only when its attribute equals "yes" ignoring case; any other
         // value turns it off.
         success = StringUtils.EqualsIgnoreCase(local_element.GetAttribute("ShowBorders"), "yes");
         if (success)
         {
            myIsShowBorders = true;
         }
         else
         {
            myIsShowBorders = false;
         }

         success = StringUtils.EqualsIgnoreCase(local_element.GetAttribute("ShowOrigin"), "yes");
         if (success)
         {
            myIsShowOrigin = true;
         }
         else
         {
            myIsShowOrigin = false;
         }

         success = StringUtils.EqualsIgnoreCase(local_element.GetAttribute("ShowSolventFront"), "yes");
         if (success)
         {
            myIsShowSolventFrontFraction = true;
         }
         else
         {
            myIsShowSolventFrontFraction = false;
         }

         success = StringUtils.EqualsIgnoreCase(local_element.GetAttribute("ShowSideTicks"), "yes");
         if (success)
         {
            myIsSideTicks = true;
         }
         else
         {
            myIsSideTicks = false;
         }

         success = StringUtils.EqualsIgnoreCase(local_element.GetAttribute("Transparent"), "yes");
         if (success)
         {
            myIsTransparent = true;
         }
         else
         {
            myIsTransparent = false;
         }

         success = myIsShowBorders;
         if (success)
         {
            // Corners go in perimeter order top-left, top-right, bottom-right, bottom-left so the
            // spline traces the plate outline.
            platePointsList.Add(myTopLeft);
            platePointsList.Add(myTopRight);
            platePointsList.Add(myBottomRight);
            platePointsList.Add(myBottomLeft);

            tlcPlateConfiguration = new SplineConfiguration(platePointsList, true);

            success = myIsTransparent;
            // An opaque plate is filled with the environment background colour; a transparent one
            // is outline only.
            if (!success)
            {
               tlcPlateConfiguration.FillColor = CDXMLProcessor<E>.ConvertColor(local_environment.BackgroundColor);
               tlcPlateConfiguration.IsFill = true;
            }
            else
            {
               tlcPlateConfiguration.IsFill = false;
            }

            tlcPlateConfiguration.Color = this.Color;
            tlcPlateConfiguration.StrokeWidth = this.lineWidth;
            tlcPlateConfiguration.LineJoin = LineJoin.Miter;

            listConfigurations.Add(tlcPlateConfiguration);
           
         }

         // Height is the left edge's length and width the top edge's, so a skewed plate uses those
         // edges.
         myTlcPlateHeight = GeometricOperations.Distance(myBottomLeft, myTopLeft);
         myTlcPlateWidth = GeometricOperations.Distance(myTopLeft, myTopRight);

         // Offsets along myHeightAngle move up the plate, and negative offsets from the top
         // corners move down. With height 200, origin 0.1 and front 0.05, the origin line is 20
         // above the bottom and the front 10 below the top.
         myHeightAngle = GeometricOperations.Angle(myBottomRight, myTopRight);
         myWidthAngle = GeometricOperations.Angle(myBottomLeft, myBottomRight);
         Point originBegin = GeometricOperations.Offset(myBottomLeft, myHeightAngle, myTlcPlateHeight * myOriginFraction);
         Point originEnd = GeometricOperations.Offset(myBottomRight, myHeightAngle, myTlcPlateHeight * myOriginFraction);
         Point solventIni = GeometricOperations.Offset(myTopLeft, myHeightAngle, -(myTlcPlateHeight * mySolventFrontFraction));
         Point solventEnd = GeometricOperations.Offset(myTopRight, myHeightAngle, -(myTlcPlateHeight * mySolventFrontFraction));
         // Distance from origin to solvent front on the left side; Rf 0 maps to the origin line
         // and Rf 1 to the front, 170 in the example above.
         double double_hash_len = GeometricOperations.Distance(originBegin, solventIni);

         success = myIsShowOrigin;
         if (success)
         {
            listConfigurations.Add(GetFractionLineConfiguration(originBegin, originEnd));
         }

         success = myIsShowSolventFrontFraction;
         if (success)
         {
            listConfigurations.Add(GetFractionLineConfiguration(solventIni, solventEnd));
         }
        
         success = myIsSideTicks;
         if (success)
         {
            List<IShapeBuilderConfiguration> listSideTicks = new List<IShapeBuilderConfiguration>();
            // The loop stops below 0.99, so a 0.25 step gives ticks at 0.25, 0.5 and 0.75, and a
            // 0.10 step gives nine ticks from 0.1 to 0.9. Neither step puts a tick on the front
            // itself.
            double side_tick_span = 0.25;

            success = myTlcPlateHeight > theTickSideLimit;
            if (success)
               side_tick_span = 0.10;

            // Ticks are three line widths long and point inward: left ticks along myWidthAngle,
            // right ticks against it.
            double side_tick_length = 3 * lineWidth;
            Point begin_side = GeometricOperations.Offset(myBottomLeft, myHeightAngle, myOriginFraction * myTlcPlateHeight);
            Point end_side = GeometricOperations.Offset(myBottomRight, myHeightAngle, myOriginFraction * myTlcPlateHeight);

            for (double i = side_tick_span; i < 0.99; i += side_tick_span)
            {
               // Each pass advances both edge points by one step from the origin line, so the
               // positions accumulate rather than being computed from i.
               begin_side = GeometricOperations.Offset(begin_side, myHeightAngle, double_hash_len * side_tick_span);
               Point end_side_left = GeometricOperations.Offset(begin_side, myWidthAngle, side_tick_length);

               end_side = GeometricOperations.Offset(end_side, myHeightAngle, double_hash_len * side_tick_span);
               Point end_side_right = GeometricOperations.Offset(end_side, myWidthAngle, -(side_tick_length));

               listSideTicks.Add(GetSideTick(begin_side, end_side_left));
               listSideTicks.Add(GetSideTick(end_side, end_side_right));
            }

            listConfigurations.Add(new CompositeShapeConfiguration("TLCSideTicks", listSideTicks));
         }

         // Lane spacing divides the bottom edge by the count of all child elements of the plate;
         // with a 300-wide edge and two children the lanes sit at 100 and 200.
         double separation = GeometricOperations.Distance(myBottomLeft, myBottomRight) / local_element.Elements.Count;

         // Each lane mark is a segment six line widths long, centred on the origin line and
         // crossing it along the plate height.
         double dot_height = 3 * lineWidth;
         ComparatorTLCPlateProcessor comparator = new ComparatorTLCPlateProcessor();
         List<ParsedElement> listSpots = new List<ParsedElement>();
         listSpots.AddRange(local_element.GetElements("TLCLane"));
         // Lanes are drawn in ascending TlcSpotOrder, whatever their order in the document.
         listSpots.Sort(comparator);

         int nspot = 0;
         foreach (ParsedElement spot in listSpots)
         {
            // nspot is incremented before use, so the first lane sits one spacing in from the left
            // corner, not on it.
            nspot++;

            List<IShapeBuilderConfiguration> listSpotConfiguration = new List<IShapeBuilderConfiguration>();
            Point spot_center = GeometricOperations.Offset(originBegin, myWidthAngle, separation * nspot);
            Point dot_begin = GeometricOperations.Offset(spot_center, myHeightAngle, dot_height);
            Point dot_end = GeometricOperations.Offset(spot_center, myHeightAngle, -dot_height);
            SegmentConfiguration line = new SegmentConfiguration(dot_begin, dot_end);

            line.StrokeWidth = lineWidth;
            line.Color = color;
            listConfigurations.Add(line);

            foreach (ParsedElement elementIntern in spot.Elements)
            {
               ParsedElement colorElement = null;

               // A spot uses its first Color child, otherwise the environment foreground colour.
               success = elementIntern.GetElements("Color").Count > 0;
               if (success)
               {
                  colorElement = elementIntern.GetElements("Color")[0];
               }
               else
               {
                  colorElement = local_environment.ForegroundColor;
               }

               mySpotColor = CDXMLProcessor<E>.ConvertColor(colorElement);
               // curveType is an inherited field set per spot and read by GetCurveStyle in the
               // helpers; it falls back to 0 when the attribute is absent.
               success = elementIntern.HasAttribute("CurveType");
               if (success)
			   {
                  curveType = int.Parse(elementIntern.GetAttribute("CurveType"));
               }
			   else
			   {
                  curveType = 0;
               }

               double rf = double.Parse(elementIntern.GetAttribute("Rf"));  // fraction of TLC origin to front
               // Width, height and tail are scaled by the same divisor and stored in the shared
               // fields the spot helpers read.
               mySpotWidth = (double.Parse(elementIntern.GetAttribute("Width"))) / 65536;
               mySpotHeight = (double.Parse(elementIntern.GetAttribute("Height"))) / 65536;
               mySpotTail = (double.Parse(elementIntern.GetAttribute("Tail"))) / 65536;

               double heightLine = GeometricOperations.Distance(solventIni, originBegin); //Solvent front minus starting line
               // Width cap is twice the plate width over lanes plus one: width 300 with two lanes
               // gives 200.
               myMaxWidth = myTlcPlateWidth / (listSpots.Count + 1) * 2;
               // Twice the smaller of the distances from the spot centre to the bottom and top
               // edges, so the spot fits on the plate. With height 200, fractions 0.1 and 0.05, a
               // 170 run and Rf 0.5, that is 2 × min(105, 95) = 190.
               myMaxHeight = ((double)Math.Min(myTlcPlateHeight * myOriginFraction + heightLine * rf, myTlcPlateHeight * mySolventFrontFraction + heightLine * (1 - rf))) * 2;
               // Tail cap is the distance from the spot centre to the bottom edge minus half the
               // spot height, never below minus the plate height.
               myMaxTail = Math.Max(myTlcPlateHeight * myOriginFraction + heightLine * rf - mySpotHeight / 2, -myTlcPlateHeight);

               // The spot centre is the lane mark moved up the plate by Rf times the
               // origin-to-front distance.
               Point spotWithRF = GeometricOperations.Offset(spot_center, myHeightAngle, double_hash_len * rf);
               if (!StringUtils.EqualsIgnoreCase("Image", elementIntern.Name))
               {
                  // A spot is drawn as a plain ellipse only when it has no tail and its height and
                  // width differ by at most 0.01; any other spot is built as an oval spline.
                  success = mySpotTail == 0 && !(Math.Abs(mySpotHeight - mySpotWidth) > 0.01);
                  if (!success)
                  {
                     List<SplineConfiguration> spotsConfiguration = GetSpotConfigurationTransformed(spotWithRF, curveType);
                     for (int i = 0; i < spotsConfiguration.Count; i++)
                     {
                        listSpotConfiguration.Add(spotsConfiguration[i]);
                     }
                  }
                  else
                  {
                     List<EllipseConfiguration> spotsConfiguration = GetSpotConfiguration(spotWithRF, curveType);
                     for (int i = 0; i < spotsConfiguration.Count; i++)
                     {
                        listSpotConfiguration.Add(spotsConfiguration[i]);
                     }
                  }
               }
               else
               {
                  // Image spots use their first EmbeddedObject child, rotated by the plate tilt
                  // and placed at the Rf position.
                  ImageConfiguration imageConfiguration = GetImageConfiguration(elementIntern.GetElements("EmbeddedObject")[0], myTlcPlateAngle, spotWithRF, zOrder);
                  listSpotConfiguration.Add(imageConfiguration);
               }
            }
            // One composite per lane holds its spots; the lane mark is added to the plate's own
            // list instead.
            listConfigurations.Add(new CompositeShapeConfiguration("TLCLane", listSpotConfiguration));
         }
         // The whole plate is wrapped as one composite carrying this processor's zOrder and
         // published through ResultingConfiguration.
         myResultingConfiguration = new CompositeShapeConfiguration("TlcPlate", listConfigurations);
         ((CompositeShapeConfiguration)myResultingConfiguration).ZOrder = this.zOrder;
         ResultingConfiguration = myResultingConfiguration;
      }

      //----------------------------------------------
      protected string GetTypeString()
      {
         // A null line type is reported as the empty string.
         if (lineType == null)
            return "";
         else
            return lineType;
      }

      //---------------------------------------------
      public SegmentConfiguration GetSideTick(Point begin, Point end)
      {
         SegmentConfiguration result = new SegmentConfiguration(begin, end);
         result.StrokeWidth = lineWidth;
         result.Color = color;
         return result;
      }

      //---------------------------------------------
      public SegmentConfiguration GetFractionLineConfiguration(Point begin, Point end)
      {
         SegmentConfiguration result = new SegmentConfiguration(begin, end);
         // Fraction lines are dashed with the inherited hash spacing; side ticks and lane marks
         // stay solid.
         result.DashLength = hashSpacing;
         result.StrokeWidth = lineWidth;
         result.Color = color;
         result.IsDashed = true;

         return result;
      }

      //---------------------------------------------
      public List<EllipseConfiguration> GetSpotConfiguration(Point center, int curveType)
      {
         List<EllipseConfiguration> result = new List<EllipseConfiguration>();
         EllipseConfiguration confEllipse = null;
         EllipseConfiguration confEllipseDoubled = null;

         // EllipseConfiguration takes half-axes, so the stored full width and height are halved,
         // and its rotation follows the bottom edge in degrees.
         double spot_width = mySpotWidth / 2;
         double spot_height = mySpotHeight / 2;

         confEllipse = new EllipseConfiguration(center, spot_width, spot_height, GeometricOperations.RadiansToDegrees(myWidthAngle));
         confEllipse.Color = mySpotColor;

         bool success = false;
         int[] curveStyle = GetCurveStyle(curveType);

         // Curve style flags are read by index with length checks, so a short style array just
         // leaves that option off. Index 9 adds an outer ellipse grown by boldWidth, placed in the
         // list before the main one.
         success = (curveStyle.Length > 9) && (curveStyle[9] == 1);
         if (success)
         {
            spot_width = mySpotWidth / 2 + boldWidth;
            spot_height = mySpotHeight / 2 + boldWidth;

            confEllipseDoubled = new EllipseConfiguration(center, spot_width, spot_height, GeometricOperations.RadiansToDegrees(myWidthAngle)); 
            confEllipseDoubled.StrokeWidth = lineWidth;
            confEllipseDoubled.Color = mySpotColor;
            result.Add(confEllipseDoubled);
         }
         // Index 7 fills the spot; otherwise index 1 makes it dashed, index 2 bold, and the plain
         // line width is used when neither is set.
         success = (curveStyle.Length > 7) && (curveStyle[7] == 1);
         if (success)
         {
            confEllipse.IsFill = true;
         }
         else
         {
            success = (curveStyle.Length > 1) && (curveStyle[1] == 1);
            if (success)
            {
               confEllipse.IsDashed = true;
               confEllipse.DashLength = hashSpacing;
               confEllipse.StrokeWidth = lineWidth;
            }
            else
            {
               success = (curveStyle.Length > 2) && (curveStyle[2] == 1);
               if (success)
               {
                  confEllipse.StrokeWidth = boldWidth;
               }
               else
               {
                  confEllipse.StrokeWidth = lineWidth;
               }
            }
         }

         result.Add(confEllipse);

         return result;
      }

      //---------------------------------------------
      public List<SplineConfiguration> GetSpotConfigurationTransformed(Point centerSpot, int curveType)
      {
         List<SplineConfiguration> result = new List<SplineConfiguration>();
         SplineConfiguration confEllipse;
         SplineConfiguration confEllipseDoubled = null;

         double actual_width = mySpotWidth;
         double actual_height = mySpotHeight;

         // A negative tail raises the centre's Y by half the tail length. Point is a reference
         // type here, so the caller's point moves as well.
         bool success = mySpotTail >= 0;
         if (!success)
         {
            centerSpot.Y = centerSpot.Y - mySpotTail / 2;
         }

         // The inner oval keeps a 2 × boldWidth margin below the caps because the doubled outline
         // grows by that much. Height is never below one line width: spot height 50, cap 40 and
         // boldWidth 2 give 36.
         actual_width = Math.Min(mySpotWidth, myMaxWidth - 2 * boldWidth);
         actual_height = Math.Max(Math.Min(mySpotHeight, myMaxHeight - 2 * boldWidth), lineWidth);
         // Tail is capped at the room left below the spot.
         double actual_tail = Math.Min(mySpotTail, myMaxTail);

         Point topPointActual = new Point(centerSpot.X, centerSpot.Y + (actual_height / 2));
         confEllipse = GetOvalSplineConfiguration(centerSpot, topPointActual, actual_height, actual_width, actual_tail, false);
         confEllipse.Color = mySpotColor;
         confEllipse.StrokeWidth = this.lineWidth;

         success = false;
         int[] curveStyle = GetCurveStyle(curveType);

         success = curveStyle.Length > 9 && curveStyle[9] == 1;
         if (success)
         {
            // factor × lineWidth equals boldWidth, so the outer oval is 2 × boldWidth larger,
            // capped by the limits without a margin.
            double factor = (boldWidth / lineWidth);
            actual_width = Math.Min(mySpotWidth + 2 * factor * lineWidth, myMaxWidth);
            actual_height = Math.Min(mySpotHeight + 2 * factor * lineWidth, myMaxHeight);
            topPointActual = new Point(centerSpot.X, centerSpot.Y + (actual_height / 2));
            confEllipseDoubled = GetOvalSplineConfiguration(centerSpot, topPointActual, actual_height, actual_width, actual_tail, true);
            confEllipseDoubled.StrokeWidth = this.lineWidth;
            confEllipseDoubled.Color = mySpotColor;

            result.Add(confEllipseDoubled);
         }
         success = curveStyle.Length > 7 && curveStyle[7] == 1;
         if (success)
         {
            confEllipse.IsFill = true;
         }
         else
         {
            success = curveStyle.Length > 1 && curveStyle[1] == 1;
            if (success)
            {
               confEllipse.IsDashed = true;
               confEllipse.DashLength = hashSpacing;
               confEllipse.StrokeWidth = this.lineWidth;
            }
            else
            {
               success = curveStyle.Length > 2 && curveStyle[2] == 1;
               if (success)
               {
                  confEllipse.StrokeWidth = boldWidth;
               }
               else
               {
                  confEllipse.StrokeWidth = lineWidth;
               }
            }
         }

         result.Add(confEllipse);
     
         return result;
      }

      //---------------------------------------------
      public SplineConfiguration GetOvalSplineConfiguration(Point centerSpot, Point top, double actualHeight, double actualWidth, double actualTail, bool isDoubled)
      {
         SplineConfiguration result = null;
         // The oval points come from the width-to-height ratio, then each is rotated by the plate
         // tilt about the spot centre.
         List<Point> originalPoints = CalculateTransformedOvalPoints(centerSpot, top, actualWidth / actualHeight);
         foreach (Point p in originalPoints)
         {
            Matrix2D transform = new Matrix2D();
            transform.Translate(centerSpot.X, centerSpot.Y);
            transform.Rotate(myTlcPlateAngle);
            transform.Translate(-centerSpot.X, -centerSpot.Y);

            // The translation terms m[4] and m[5] are negated before the matrix is rebuilt through
            // System.Drawing.Drawing2D.Matrix. Setting p.X and p.Y changes the listed points in
            // place.
            float[] m = new float[6];
            m = transform.MatrixValues;
            m[4] *= -1;
            m[5] *= -1;
            System.Drawing.Drawing2D.Matrix gdipm =
            new System.Drawing.Drawing2D.Matrix(m[0], m[1], m[2], m[3], m[4], m[5]);

            Matrix2D transformInvert = new Matrix2D(gdipm);

            Point point = transformInvert.Transform(p);
            p.X = point.X;
            p.Y = point.Y;
         }

         Point dotOne = originalPoints[1];
         Point dotTwo = originalPoints[0];

         // The first three points are appended again, in the order 1, 0, 2, to extend the control
         // point sequence used for the Bezier spline.
         originalPoints.Add(dotTwo);
         originalPoints.Add(dotOne);
         originalPoints.Add(originalPoints[2]);

         if (mySpotTail != 0)
         {
            // With any tail, points 3 to 5 are replaced by copies pushed perpendicular to the
            // plate tilt by the clamped tail, stretching one side of the oval.
            for (int i = 3; i <= 5; i++)
            {
               Point aux = GeometricOperations.Offset(originalPoints[i], myTlcPlateAngle + (Math.PI / 2), actualTail);
               originalPoints.RemoveAt(i);
               originalPoints.Insert(i, aux);
            }

            if (!isDoubled)
            {
               // For the inner oval of a tail longer than half the spot height, points 2 and 6 are
               // pulled toward points 1 and 7. Height 20 and tail −15 give 1 − (15 − 10) / 10 =
               // 0.5, so they move half the distance.
               if (mySpotTail < -mySpotHeight / 2 && mySpotHeight != 0)
               {
                  double percentTail = 1 - (((-mySpotTail) - (mySpotHeight / 2)) / (mySpotHeight / 2));

                  double newDistance = GeometricOperations.Distance(originalPoints[2], originalPoints[1]);
                  newDistance *= percentTail;
                  Point aux = GeometricOperations.Offset(originalPoints[1], myTlcPlateAngle + (Math.PI / 2), newDistance);
                  originalPoints.RemoveAt(2);
                  originalPoints.Insert(2, aux);

                  aux = GeometricOperations.Offset(originalPoints[7], myTlcPlateAngle + (Math.PI / 2), newDistance);
                  originalPoints.RemoveAt(6);
                  originalPoints.Insert(6, aux);
               }
            }
         }

         result = BuildSplineBeziers(originalPoints);

         return result;
      }

      #endregion methods
   }

   //--------------------------------------------------------------
   public class ComparatorTLCPlateProcessor : IComparer<ParsedElement>
   {
      #region methods

      //---------------------------------------------------
      public int Compare(ParsedElement firstElement, ParsedElement newElement)
      {
         // TlcSpotOrder must be an integer on both elements or int.Parse throws; the result gives
         // ascending order, and equal orders compare as 0.
         double first = int.Parse(firstElement.GetAttribute("TlcSpotOrder"));
         double newone = int.Parse(newElement.GetAttribute("TlcSpotOrder"));

         int result = 0;

         bool success = first > newone;
         if (success)
         {
            result = 1;
         }
         else
         {
            success = first < newone;
            if (success)
            {
               result = -1;
            }
            else
            {
               result = 0;
            }
         }
         return result;
      }
      #endregion methods
   }
}
