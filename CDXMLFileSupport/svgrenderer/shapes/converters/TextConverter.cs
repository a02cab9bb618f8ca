/*
 * Converts a CompositeText shape into an SVG group holding one text element. Each child Text
 * starts a tspan placed at its point, and each string in its Values becomes a run: the first run
 * reuses that placed tspan, while later runs get their own tspans that flow on from it, all
 * appended directly to the text element. For each run, the font and color come from the child text
 * by the run's index, and style flags set weight, italics, underline, an outline, a gray offset
 * shadow and baseline shifts for subscript and superscript.
 */
using System;
using System.Text;
using System.Xml;
using translator.graphics;
using translator.graphics.shapes;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{
    /// <title> TextConverter</title>
    ///
    /// <description> Parsing data from Text object to create pictures with text. </description>
    public class TextConverter<T>:  IShapeConverter<T> where T:Shape
    {
        /// <summary>
        /// Scale for the font size of subscript and superscript runs: a size of 12 becomes 9.
        /// </summary>
        private const double FONT_SIZE_PERCENT = 0.75;

        private const string NEW_LINE = "\n";

        /// <summary>
        /// Also reused as the value none for the fill of outlined runs.
        /// </summary>
        public const string DISPLAY_NONE = "none";

        /// <summary>
        /// Set through the explicit IShapeConverter setters below; Convert reads both, so both must
        /// be set before it is called.
        /// </summary>
        public T shape;

        public XmlDocument parentDocument;
        T IShapeConverter<T>.Shape
        {
            set
            {
                this.shape = value;
            }
            
        }

        XmlDocument IShapeConverter<T>.Document
        {
            set
            {
                this.parentDocument = value;
            }
        }

        /* Build SVG using  Text
     *
     *@return build svg from shape
     */
        XmlElement IShapeConverter<T>.Convert()
        {
            CompositeText compositeText = (CompositeText) (object) shape;
            XmlElement g = parentDocument.CreateElement("g", parentDocument.NamespaceURI);
            XmlElement text = parentDocument.CreateElement("text", parentDocument.NamespaceURI);
            // Keeps leading, trailing and repeated spaces in the runs instead of collapsing them.
            text.SetAttribute("xml:space", "preserve");
            bool shadow = false;
            bool stroke = false;

            // Full justification sets no anchor, leaving SVG's default start, and instead gets
            // word-spacing on each line below.
            if (compositeText.Justification == Text.theLeftJustification)
            {
                text.SetAttribute("text-anchor", "start");
            }
            else
            {
                if (compositeText.Justification == Text.theRightJustification)
                {
                    text.SetAttribute("text-anchor", "end");
                }
                else
                {
                    if (compositeText.Justification == Text.theCenterJustification)
                    {
                        text.SetAttribute("text-anchor", "middle");
                    }
                }
            }

            text.SetAttribute("text-rendering", "geometricPrecision");

            if (!shape.IsDisplay)
            {
                text.SetAttribute("display", DISPLAY_NONE);
            }

            /* set rotation translate */
            if (compositeText.Shapes.Count > 0)
            {
                // Rotates about the first child text's point by moving that point to the origin,
                // rotating and moving back: point (10, 20) and angle 30 give translate(10,20),
                // rotate(30), translate(-10,-20).
                if (compositeText.RotationAngle != 0)
                {
                    Text fString = (Text) compositeText.Shapes[0];
                    text.SetAttribute("transform", "translate(" + SvgFormatting.FormatCoordinate(fString.GetPoint().X) + "," + SvgFormatting.FormatCoordinate(fString.GetPoint().Y) + "), rotate(" + compositeText.RotationAngle + "), translate(" + SvgFormatting.FormatCoordinate(-fString.GetPoint().X) + "," + SvgFormatting.FormatCoordinate(-fString.GetPoint().Y) + ")");
                }
            }

            Boolean subscript = false;
            Boolean superscript = false;


            // Baseline offset of the last subscript or superscript run; it is not reset between
            // child texts while the two flags are, so only a following run in the same child text
            // moves back by it.
            Double dyAkum = 0.0;

            /* Set the text */
            foreach (Text childText in compositeText.Shapes)
            {
                // Marks the first run of this child text, which reuses the tspan carrying x and y.
                bool isNewLine = true;
                subscript = false;
                superscript = false;
                XmlElement tspan = parentDocument.CreateElement("tspan", parentDocument.NamespaceURI);
                XmlElement shadowTspan = null;

                tspan.SetAttribute("x", SvgFormatting.FormatCoordinate(childText.GetPoint().X));
                tspan.SetAttribute("y", SvgFormatting.FormatCoordinate(childText.GetPoint().Y));

                if (compositeText.Justification == Text.theFullJustification)
                {
                    tspan.SetAttribute("word-spacing", childText.WordSpacing.ToString());
                }

                // Run position, turned into the string key "0", "1" and so on for GetFont and
                // GetColor.
                int index = 0;

                foreach (string str in childText.Values)
                {
                    XmlElement tspanCurrent;
                    if (isNewLine)
                    {
                        tspanCurrent = tspan;
                        isNewLine = false;
                    }
                    else
                    {
                        tspanCurrent = parentDocument.CreateElement("tspan", parentDocument.NamespaceURI);
                    }

                    /* Set the font */
                    String key = Convert.ToString((index++));
                    translator.graphics.Font font = childText.GetFont(key);

                    // The size is stored as a string and parsed here; it may still be scaled for
                    // subscript or superscript before it is written.
                    double fontSize = Double.Parse(font.Size);

                    tspanCurrent.SetAttribute("font-family", font.Name);

                    /* Set the color */
                    Color color = childText.GetColor(key);
                StringBuilder colorValue = new StringBuilder();
                    colorValue.Append("rgb(");
                    colorValue.Append(color.Red);
                    colorValue.Append(", ");
                    colorValue.Append(color.Green);
                    colorValue.Append(", ");
                    colorValue.Append(color.Blue);
                    colorValue.Append(")");

                    /* Set the generic style */
                    StyleElement style = font.Style;

                    if (style.IsBold())
                    {
                        tspanCurrent.SetAttribute("font-weight", "bold");
                    }

                    if (style.IsItalic())
                    {
                        tspanCurrent.SetAttribute("font-style", "italic");
                    }

                    if (style.IsUnderlined())
                    {
                        tspanCurrent.SetAttribute("text-decoration", "underline");
                    }

                    // Outline and shadow are only recorded here and applied after the size is set;
                    // both flags are cleared once the run is handled, so they affect just this
                    // run.
                    if (style.IsOutlined())
                    {
                        stroke = true;
                    }

                    if (style.IsShadowed())
                    {
                        shadow = true;
                    }

                    // When the previous run was shifted, this run first moves back by the stored
                    // offset: dy is -dyAkum after a subscript and +dyAkum after a superscript. The
                    // flag stays set only if this run keeps the same style.
                    if (subscript || superscript)
                    {
                        if (subscript)
                        {
                            tspanCurrent.SetAttribute("dy", SvgFormatting.FormatCoordinate(-dyAkum));
                            if (!style.IsSubscript())
                            {
                                subscript = false;
                            }
                        }
                        else
                        {
                            tspanCurrent.SetAttribute("dy", SvgFormatting.FormatCoordinate(dyAkum));
                            if (!style.IsSuperscript())
                            {
                                superscript = false;
                            }
                        }
                    }

                    // Subscript lowers the run by a quarter of the font ascent, added to any
                    // return shift already set. With ascent 12, dyAkum is 3: a first subscript run
                    // gets dy 3, a following subscript run in the same font gets -3 + 3 = 0 and
                    // stays on the lowered baseline, and a following normal run gets -3.
                    if (style.IsSubscript())
                    {
                        dyAkum = font.AscentPixel*0.25;
                        fontSize *= FONT_SIZE_PERCENT;
                        if (tspanCurrent.HasAttribute("dy"))
                        {
                            Double akum = Double.Parse(tspanCurrent.GetAttribute("dy"));
                            tspanCurrent.SetAttribute("dy", SvgFormatting.FormatCoordinate(akum + dyAkum));
                        }
                        else
                        {
                            tspanCurrent.SetAttribute("dy", SvgFormatting.FormatCoordinate(dyAkum));
                        }
                        subscript = true;
                    }

                    // Superscript raises by 0.45 of the ascent, so dy is negative because SVG y
                    // grows downward: ascent 12 gives dy -5.4, and the next normal run gets 5.4 to
                    // return to the baseline.
                    if (style.IsSuperscript())
                    {
                        dyAkum = font.AscentPixel*0.45;
                        fontSize *= FONT_SIZE_PERCENT;
                        if (tspanCurrent.HasAttribute("dy"))
                        {
                            Double akum = Double.Parse(tspanCurrent.GetAttribute("dy"));
                            tspanCurrent.SetAttribute("dy", SvgFormatting.FormatCoordinate(akum - dyAkum));
                        }
                        else
                        {
                            tspanCurrent.SetAttribute("dy", SvgFormatting.FormatCoordinate(-dyAkum));
                        }
                        superscript = true;
                    }

                    tspanCurrent.SetAttribute("font-size", fontSize.ToString());

                    // Outlined text is drawn as a thin 0.1 stroke in the run color with no fill.
                    if (stroke)
                    {
                        tspanCurrent.SetAttribute("fill", DISPLAY_NONE);
                        tspanCurrent.SetAttribute("stroke", colorValue.ToString());
                        tspanCurrent.SetAttribute("stroke-width", "0.1");
                    }
                    else
                    {
                        /* By default */
                        tspanCurrent.SetAttribute("fill", colorValue.ToString());
                    }

                    if (shadow)
                    {
                        // One shadow tspan per child text, created on its first shadowed run and
                        // offset by 0.5 in x and y from the line's point.
                        if (shadowTspan == null)
                        {
                            shadowTspan = parentDocument.CreateElement("tspan", parentDocument.NamespaceURI);
                            shadowTspan.SetAttribute("x", SvgFormatting.FormatCoordinate(childText.GetPoint().X + 0.5));
                            shadowTspan.SetAttribute("y", SvgFormatting.FormatCoordinate(childText.GetPoint().Y + 0.5));
                        }

                        // The clone carries this run's font, size and dy but not its text, since
                        // the text node is added only after this block; x, y and fill are removed
                        // so the shadow run flows inside the offset shadow tspan and can be gray.
                        XmlElement shadowTspanCurrent = (XmlElement) tspanCurrent.CloneNode(true);
                        shadowTspanCurrent.RemoveAttribute("x");
                        shadowTspanCurrent.RemoveAttribute("y");
                        shadowTspanCurrent.RemoveAttribute("fill");
                        if (stroke)
                        {
                            shadowTspanCurrent.SetAttribute("fill", DISPLAY_NONE);
                            shadowTspanCurrent.SetAttribute("stroke", "gray");
                            shadowTspanCurrent.SetAttribute("stroke-width", "0.1");
                        }
                        else
                        {
                            shadowTspanCurrent.SetAttribute("fill", "gray");
                        }

                        XmlText shadowText = parentDocument.CreateTextNode(str);
                        shadowTspanCurrent.AppendChild(shadowText);
                        shadowTspan.AppendChild(shadowTspanCurrent);

                        shadow = false;
                    }

                    /* Remember that we may have just finished applying the stroke style */
                    stroke = false;

                    XmlText text2 = parentDocument.CreateTextNode(str);
                    tspanCurrent.AppendChild(text2);
                    text.AppendChild(tspanCurrent);
                }

                // The shadow tspan, when any run was shadowed, goes after all runs of this child
                // text.
                if (shadowTspan != null)
                {
                    text.AppendChild(shadowTspan);
                }
            }

            g.AppendChild(text);

            return g;
        }
    }
}
