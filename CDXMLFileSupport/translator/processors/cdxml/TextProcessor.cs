/*
 * Converts a parsed CDXML text element into a CompositeTextConfiguration of positioned lines, each
 * holding runs of text with their own font and color, and registers it with the environment.
 * Process reads the element's position, rotation, alignment, justification, visibility and line
 * height. It splits the "S" children's values at newlines into lines stacked by the line height,
 * may restack them by measured glyph heights, then measures line widths for justification and
 * stores a bounding box. The static ProcessFormula is a separate pass over an element's "S"
 * children: it merges them into one label, marks digits and signs as subscripts or superscripts,
 * can reorder the label for a Right, Above or Below caption, and rebuilds the children as runs of
 * uniform style, font and color. ParseOneElement, SwapLabel and SwapStyles do the reordering on a
 * character array kept in step with per-character style, color and font arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using translator.cdxml;
using translator.chemistry;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using Font = translator.graphics.Font;

namespace translator.processors.cdxml
{
	/// <summary>
	/// This is the TextProcessor class It creates a shape configuration with the data and properties in the text element.
	/// </summary>
	public class TextProcessor<E>:CDXMLProcessor<E>
	where E:Environment
	{
		
		/// <summary>
		/// Values of the Justification attribute that Process maps onto the configuration; FULL
		/// also switches on the space handling in CalculateBiggestLineLength and the call to
		/// CalculateWordSpacing.
		/// </summary>
		private const String RIGHT = "Right";
		private const String LEFT = "Left";
		private const String CENTER = "Center";
		private const String FULL = "Full";
		
		/// <summary>
		/// Set once at the start of Process; every helper that measures text goes through it, so
		/// none of them may run before Process has set it.
		/// </summary>
		private CDXMLEnvironment castEnvironmentProperty = null; 
		/// <summary>
		/// The configuration under construction. Process replaces it with one carrying the element
		/// id and adds the lines, and the spacing and width helpers then read and change those same
		/// lines in place.
		/// </summary>
		private CompositeTextConfiguration compositeResultingConfiguration = new CompositeTextConfiguration();
		
		protected ParsedElement text = null;
		/// <summary>
		/// Line height from the environment for this element. It spaces the lines as first laid
		/// out, with line k at py + k * lineHeight, and it is passed to the environment when the
		/// spacing helpers build glyph paths.
		/// </summary>
		private double lineHeight = 0d;
		
		// the decimal separator character used in the current culture
		private static readonly char DECIMAL_SEPARATOR = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
		/// <summary>
		/// Characters that IsDashedChar treats as dashes; ProcessFormula loops over this array when
		/// it looks for a dash after a plus sign.
		/// </summary>
		private static readonly char[] DASHED_CHARS = new char[]{'-'};

		/// <summary>
		/// Variable spacing adds a sixth of the previous line's height between lines and automatic
		/// spacing adds a fifth of the tallest height; both also derive an empty line's height from
		/// the line above with the same divisor.
		/// </summary>
		private const float VARIABLE_LINE_SPACING_DIVISOR = 6.0f;
		private const float AUTOMATIC_LINE_SPACING_DIVISOR = 5.0f;
		
		/// <summary>
		/// Point read from the "P" attribute by GetPosition; every line starts at its X, and the
		/// first line at its Y.
		/// </summary>
		protected translator.utils.Point textPosition;
		
		/// <summary>
		/// Constructor of the TextProcessor class
		/// </summary>
		public TextProcessor():base(){
		}
		
		#region CDXMLShape Overiding
		/// <summary>
		/// This method process the information of the xml_element.
		/// </summary>
		protected override void Process()
		{
			// A generic type parameter cannot be cast straight to an unrelated class, so the cast
			// goes through object; any other environment type throws InvalidCastException, which
			// the handler below does not catch.
			castEnvironmentProperty = (CDXMLEnvironment)(object)Environment;
			
			text = Element;
			// Only FormatException is caught and written to standard error; when it is thrown,
			// this call sets no ResultingConfiguration.
			try{
				textPosition = GetPosition();
				double px = textPosition.X;
				double py = textPosition.Y;
		
				String captionposi = null;
				// Each "S" child is one run of text with its own font attributes and optional
				// Color child; the runs are laid out in document order.
				List<ParsedElement> allSpecialInfo = text.GetElements("S");
	
				String content = "";
				String[] coords;
				// they look eccentric, but the text start in the left/bottom corner.
				if (captionposi != null){
					coords = captionposi.Trim().Split(' ');
					if (Double.Parse(coords[0]) == px && Double.Parse(coords[1]) == py){
						float size = float.Parse(allSpecialInfo[0].GetAttribute("Size"));
						Font font = new Font();
						font.Name = allSpecialInfo[0].GetAttribute("Font");
						font.Size = size.ToString();
						font.Style = new StyleElement(new int[1]);
						System.Drawing.Font ff = new System.Drawing.Font(font.Name, float.Parse(font.Size),
						                                                 System.Drawing.FontStyle.Regular,
						                                                 System.Drawing.GraphicsUnit.Pixel);
						GraphicsPath layout = castEnvironmentProperty.CreateTextLayout("O", px, py,
						                                                               allSpecialInfo[0].GetAttribute("Font"),
						                                                               0, size, 0);
						double oWidth = castEnvironmentProperty.GetAdvance(font, "O");
						double cellAscent =
							ff.FontFamily.GetCellAscent(System.Drawing.FontStyle.Regular);
						double strHeight = size*cellAscent/
							ff.FontFamily.GetEmHeight(FontStyle.Regular);
						double halfOWidth = (oWidth)/2.0;
						double halfStrHeight = (strHeight)/2.0;
						px = px - (halfOWidth);
						py = py + (halfStrHeight);
					}
				}
				
				// The element id given here is also the key under which the configuration is
				// stored in the environment at the end.
				compositeResultingConfiguration = new CompositeTextConfiguration(Element.Id);
				
				// line is the line being filled. firstTSpan is true while that line is still open,
				// so a following run without a leading newline continues it instead of starting a
				// new line.
				TextConfiguration line = null;
				bool firstTSpan = false;
				
				// i counts the lines created so far; with lineHeight 12 and py 100, the third line
				// (i = 2) is placed at y 124.
				int i = 0;
				
				ZOrder = text.ZOrder;
				
				if (text.HasAttribute("RotationAngle")){
					// The environment turns the attribute into an angle, which is truncated to an
					// int.
					double scale = castEnvironmentProperty.CreateAngle(text.GetAttribute("RotationAngle"));
					compositeResultingConfiguration.RotationAngle = ((int)scale);
				}
				
				// Only the value "Above" changes the alignment; any other LabelAlignment value
				// leaves the default.
				if (text.HasAttribute("LabelAlignment")){
					String captionalign = text.GetAttribute("LabelAlignment");
					if (captionalign.Equals("Above")){
						compositeResultingConfiguration.Alignment = TextConfiguration.theAboveAlignment;
					}
				}
				
				// A Justification value other than the four constants leaves the configuration's
				// default; the same string later decides whether word spacing is computed.
				String alignmentString = text.GetAttribute("Justification");
				if (alignmentString.Equals(RIGHT)){
					compositeResultingConfiguration.Justification = TextConfiguration.theRightJustification;
				}
				else if (alignmentString.Equals(LEFT)){
					compositeResultingConfiguration.Justification = TextConfiguration.theLeftJustification;
				}
				else if (alignmentString.Equals(CENTER)){
					compositeResultingConfiguration.Justification = TextConfiguration.theCenterJustification;
				}
				else if (alignmentString.Equals(FULL)){
					compositeResultingConfiguration.Justification = TextConfiguration.theFullJustification;
				}
				
				
				// A case-insensitive "no" hides the text; any other value, or no attribute, leaves
				// the display flag unchanged.
				if (text.HasAttribute("Visible")){
					if (StringUtils.EqualsIgnoreCase(text.GetAttribute("Visible"), "no")){
						compositeResultingConfiguration.IsDisplay = false;
					}
				}
				
				lineHeight = castEnvironmentProperty.GetLineHeight(text);
				compositeResultingConfiguration.LineHeight = lineHeight;
				Boolean first = true; 
				foreach (ParsedElement info in allSpecialInfo){
					content = info.Value;
					// With an Above alignment the first run may begin with a newline; it is
					// dropped so the layout does not begin with an empty line.
					if (first && content.StartsWith("\n")){
						if (text.HasAttribute("LabelAlignment")){
							String captionalign = text.GetAttribute("LabelAlignment");
							if (captionalign.Equals("Above")){
								content = content.Substring(1);
							}
						}
					}
					first = false;
					Font font;
					font = Font.CreateFromElement(info);
					ParsedElement color = null;
					// A run's own Color child takes precedence. Otherwise the element's first
					// Color child is used, and if the element has none the indexing throws an
					// exception that the FormatException handler does not catch.
					if (info.GetElements("Color").Count > 0){
						color = info.GetElements("Color")[0];
					} else {
						color = text.GetElements("Color")[0];
					}
					translator.graphics.Color thecolor = ConvertColor(color);
					int previousIndex = -1;
					int actualIndex = content.IndexOf("\n", 0);
					// Empty content goes to the else branch, where neither the loop nor the tail
					// check adds a line.
					if (actualIndex == -1 && content.Length > 0){
						if (line == null || !firstTSpan){
							line = new TextConfiguration(px, i++ * lineHeight + py, 0);
							compositeResultingConfiguration.AddLine(line);
							firstTSpan = true;
						}
						String part = content.Substring(previousIndex + 1);
						line.AddPart(part, font, thecolor);
					}else {
						// Each segment ends at the newline at actualIndex. If a line is open, the
						// first segment is appended to it and the flag is cleared, so every later
						// segment gets its own new line.
						while ((actualIndex != -1) && (previousIndex < content.Length - 1)){
							String part = content.Substring(previousIndex + 1, actualIndex - (previousIndex + 1));
							if (! firstTSpan){
								line = new TextConfiguration(px, i++ * lineHeight +  py, 0);
								compositeResultingConfiguration.AddLine(line);
							} else {
								firstTSpan = false;
							}
							line.AddPart(part, font, thecolor);
							previousIndex = actualIndex;
							actualIndex = content.IndexOf("\n", previousIndex + 1);
						}
						// Text after the last newline opens a line that stays open for the next
						// run. If the run ended with a newline, no line is opened here and the
						// next run starts a fresh one.
						if (previousIndex < content.Length - 1){
							line = new TextConfiguration(px, i++ * lineHeight + py, 0);
							compositeResultingConfiguration.AddLine(line);
							firstTSpan = true;
							String part = content.Substring(previousIndex + 1);
							line.AddPart(part, font, thecolor);
						}
					}
				}
				
				
				// CaptionLineHeight takes precedence: when it is present, LineHeight is not
				// examined even if CaptionLineHeight is not "variable". Both spacing methods
				// overwrite the Y of the lines built above.
				if (!text.GetAttribute("CaptionLineHeight").Equals(string.Empty)){
					if (StringUtils.EqualsIgnoreCase(text.GetAttribute("CaptionLineHeight"), "variable")){
						CalculateVariableLineSpacing();
					}                                     
				}else if(!text.GetAttribute("LineHeight").Equals(string.Empty)){
					if (StringUtils.EqualsIgnoreCase(text.GetAttribute("LineHeight"), "Auto")){
						CalculateAutomaticLineSpacing();
					}     
				}
				
				// Must run after any respacing and before CalculateWordSpacing, which reads
				// BiggestWholeLineLength; under Full justification it also moves boundary spaces
				// between a line's parts.
				compositeResultingConfiguration.BiggestWholeLineLength = CalculateBiggestLineLength(alignmentString);
				if (alignmentString.Equals(FULL))
					CalculateWordSpacing();
				
				// The configuration is stored under the element id before the bounding box is set
				// on it.
				castEnvironmentProperty.putCompositeTextConfiguration(Element.Id, compositeResultingConfiguration);
				System.Drawing.Region region = castEnvironmentProperty.CreateAreaFromCompositeText(compositeResultingConfiguration);
				// A temporary Control only supplies a Graphics for Region.GetBounds; both are
				// disposed once the box has been copied.
				Control control = new Control();
				Graphics g = control.CreateGraphics();
				RectangleF RectBounding =  region.GetBounds(g);
				compositeResultingConfiguration.BoundingBox = new translator.cddom.properties.BoundingBox(new translator.utils.Point(RectBounding.X, RectBounding.Y), RectBounding.Width, RectBounding.Height);
				compositeResultingConfiguration.ZOrder = zOrder;
				
				ResultingConfiguration = compositeResultingConfiguration;
				
				g.Dispose();
				control.Dispose();
			} catch (FormatException e) {
				ExceptionUtils.WriteStackTrace(e, Console.Error);
			}
		}

		
		/// <summary>
		/// Adds nothing beyond the base cleanup.
		/// </summary>
		protected override void Cleanup()
		{
			base.Cleanup();
		}
		#endregion CDXMLShape Overiding
		
		
		#region Line Spacing Calculations
		
		/// <summary>
		/// This method calculates the variable line spacing, if the line is composed of words
		/// the smaller word will be put over of the bigger word.
		/// </summary>
		/// <get>
		/// N/A
		/// </get>
		private void CalculateVariableLineSpacing(){
	        int quantidadeLinhas = compositeResultingConfiguration.Lines.Count;
	        float[] higherLetters = new float[quantidadeLinhas];
	        
	        Boolean first = true;
	        
	        double y = 0;
	        Boolean fequalsNull = false;
	        int i;
	        for (i = 0; i <= quantidadeLinhas - 1; i++){
	        	TextConfiguration line = compositeResultingConfiguration.Lines[i];
	            if (first) {
	                y = line.Y;
	            }
	            
	            Font aFont1 = null;
	            float higher = 0f;
	            float higherFigure = 0f;
	            for (int j = 0; j <= line.Parts.Count - 1; j++){
	                String part = line.Parts[j];
	                aFont1 = line.GetFont(Convert.ToString(j));
	                System.Drawing.Drawing2D.GraphicsPath val =
	                	castEnvironmentProperty.CreatePlatformFontFromFont(aFont1, part, lineHeight);
	                float higherFont = 0f;
	                if (aFont1.Style.IsSubscript() || aFont1.Style.IsSuperscript()){
	                    // Sub- and superscripts reuse the height of the most recent normal part on
	                    // this line; only when none came before is their own path height taken.
	                    if (higherFigure == 0f){higherFigure = val.GetBounds().Height;}
	                    if (aFont1.Style.IsSubscript()){
	                        higherFont = higherFigure / 4f;
	                    } else {
	                    	if (aFont1.Style.IsSuperscript()) {
	                        	higherFont = higherFigure * 0.45f;
	                        }
	                    }
	                }else {
	                    higherFigure = val.GetBounds().Height;
	                }
	                higher = Math.Max(higher, higherFigure + higherFont);
	                
	            }
	            // fequalsCalculado marks a line that had no measured height; fequalsNull stays set
	            // across iterations until a later measured line uses it up.
	            Boolean fequalsCalculado = false;
	            if (higher > 0f) {
	                higherLetters[i] = higher;
	            }else {
	                if ((i - 1) >= 0) {
	                	higherLetters[i] = higherLetters[i-1] / VARIABLE_LINE_SPACING_DIVISOR;
	                }
	                fequalsCalculado = true;
	                fequalsNull = true;
	            }
	            if (first){
	                first = false;
	            }else {
	                
	                if ((i - 1) >= 0) {
	                    // An empty line advances by its own derived height. The next measured line
	                    // after it advances by the height of the line two above, but only when
	                    // that index exists; otherwise nothing is added.
	                    if (fequalsCalculado) {
	                        y += higherLetters[i] ;
	                        fequalsCalculado = false;
	                    }else {
	                        if (fequalsNull) {
	                        	if ((i - 2) >= 0) {
		                            y += higherLetters[i-2];
		                            fequalsNull = false; 
	                        	}
	                        }else {
	                            y += higherLetters[i-1];
	                            y += higherLetters[i-1] / VARIABLE_LINE_SPACING_DIVISOR; 
	                        }

	                    }
	                }
	            }
	            // Every line's Y is written, the first one with its own unchanged value.
	            line.Y = y;
	        }
		}

		/// <summary>
		/// This method calculates the minimal line spacing, if the line is composed of words
		/// the smaller word will be put over or under the bigger word, depending on the alignment.
		/// </summary>
		/// <get>
		/// N/A
		/// </get>
		private void CalculateAutomaticLineSpacing(){
	        int quantidadeLinhas = compositeResultingConfiguration.Lines.Count;
	        float[] higherLetters = new float[quantidadeLinhas];
	        
	        Boolean first = true;
	        double y = 0;
	        for (int i = 0; i <= quantidadeLinhas - 1; i++){
	        	TextConfiguration line = compositeResultingConfiguration.Lines[i];
	            
	            Font aFont1 = null;
	            float higher = 0f;
	            float higherFigure = 0f;
	
	            for (int j = 0; j <= line.Parts.Count - 1; j++){
	                String part = line.Parts[j];
	                aFont1 = line.GetFont(Convert.ToString(j));
	                System.Drawing.Drawing2D.GraphicsPath val = 
	                	castEnvironmentProperty.CreatePlatformFontFromFont(aFont1, part, lineHeight);
	                float higherFont = 0f;
	                if (aFont1.Style.IsSubscript() || aFont1.Style.IsSuperscript()){
	                    if (higherFigure == 0f) {
	                    	higherFigure = val.GetBounds().Height;
	                    }
	                    if (aFont1.Style.IsSubscript()){
	                        higherFont = higherFigure / 4f;
	                    }else {
	                        if (aFont1.Style.IsSuperscript()) {
	                            higherFont = higherFigure * 0.45f;
	                        }
	                    }
	                }else {
	                    higherFigure = val.GetBounds().Height;
	                }
	                higher = Math.Max(higher, higherFigure + higherFont);
	            }
	            
	            if (higher > 0f) {
	                higherLetters[i] = higher;
	            }else {
	                if ((i - 1) >= 0){ 
	                    higherLetters[i] = higherLetters[i - 1] / AUTOMATIC_LINE_SPACING_DIVISOR;
	                }
	            }
	        }
	        // The pitch is fixed over all lines before any Y changes, so every gap is the same.
	        float spacing = 0f;
	        for (int i = 0; i < higherLetters.Length; i++){
	            spacing = Math.Max(spacing, higherLetters[i]);
	        }
	        first = true;
	        for (int i = 0; i <= quantidadeLinhas - 1; i++){
	        	TextConfiguration line = compositeResultingConfiguration.Lines[i];

	            if (first) {
	                y = line.Y;
	                first = false;
	            }else {
	                y += spacing;
	                y +=  spacing / AUTOMATIC_LINE_SPACING_DIVISOR;
	                line.Y = y;
	            }
	        }
		}
		#endregion
		
		#region Word Spacing Methods
		/// <summary>
		/// This method calculates the biggest line lenght.
		/// </summary>
		/// <param name="alignment">
		/// A <see cref="String"/>
		/// </param>
		/// <get>
		/// N/A
		/// </get>
		/// <returns>
		/// A <see cref="Double"/>
		/// </returns>
		private double CalculateBiggestLineLength(String alignment){
	        // Sums glyph advances for each line, counting spaces separately, and stores the total
	        // width and the space count on the line. It returns the widest line, starting from the
	        // configuration's current BiggestWholeLineLength. A space that is the last character
	        // of a line's last part is not measured, so a trailing space does not widen the line.
	        int quantidadeLinhas = compositeResultingConfiguration.Lines.Count;
	        double lineLength = 0d;
	        double whiteSpacesSize = 0d;
	        int whiteSpacesCount = 0;
	        double biggestLineLength = compositeResultingConfiguration.BiggestWholeLineLength;
	        
	        for (int i = 0; i <= quantidadeLinhas - 1; i++){
	        	TextConfiguration line = compositeResultingConfiguration.Lines[i];
	            double lineX = line.X;
	            double lineY = line.Y;
	            Font aFont = null;
	            for (int j = 0; j <= line.Parts.Count - 1; j++){
	                // Under Full justification, a space that opens the next part is moved to the
	                // end of the current part. That boundary space is then measured with the
	                // current part's font, and the next part no longer begins with a space.
	                if (alignment.Equals(FULL) && j < line.Parts.Count - 1 && line.Parts.Count >= 2) {
	                    String currentPart = line.Parts[j];
	                    String nextPart = line.Parts[j+1];
	                    if ((! line.Parts[j].EndsWith(" ")) && line.Parts[j+1].StartsWith(" ")){
	                        line.Parts[j] = currentPart+" ";
	                        line.Parts[j+1] = nextPart.Substring(1,nextPart.Length-1);
	                    }
	                }
	                String part = line.Parts[j];
	                aFont = line.GetFont(Convert.ToString(j));
	                // Each character is measured separately with its part's font; spaces go to
	                // whiteSpacesSize and whiteSpacesCount, and all other characters go to
	                // lineLength.
	                for (int k = 0; k <= part.Length - 1; k++){
	                    String charact = part.Substring(k, 1);
	                    if (charact == " ") {
	                    	// Shortening part ends the loop at once, because the loop bound is
	                    	// read again from the shorter string.
	                    	if (k == part.Length - 1 && charact.Equals(" ") && j == line.Parts.Count - 1){
	                    		part = part.Substring(0, part.Length - 1);
	                    	} else {
		                        whiteSpacesCount++;
		                        whiteSpacesSize += castEnvironmentProperty.GetAdvance(aFont, charact);
	                    	}
	                    } else {
	                        lineLength += castEnvironmentProperty.GetAdvance(aFont, charact);
	                    }
	                }
	            }
	            // The totals are reset after each line so that every line is measured on its own.
	            line.WholeLineLength = lineLength + whiteSpacesSize;
	            line.WhiteSpacesCount = whiteSpacesCount;
	            lineLength = 0d;
	            whiteSpacesSize = 0d;
	            whiteSpacesCount = 0;
	        }
		            
	        // Line widths 80 and 95 with an incoming value of 0 return 95.
	        for (int i = 0; i <= quantidadeLinhas - 1; i++){
	        	TextConfiguration line = compositeResultingConfiguration.Lines[i];
	            if (line.WholeLineLength > biggestLineLength) {
	                biggestLineLength = line.WholeLineLength;
	            }
	        }
	        return biggestLineLength;
		}
		

		/// <summary>
		/// This method calculates the spacing added to the words, if there is any
		/// in the lines.
		/// </summary>
		/// <get>
		/// N/A
		/// </get>
		private void CalculateWordSpacing(){
	        // Spreads the gap between each line and the widest line evenly over that line's
	        // spaces; widest 100 and a line of 80 with 4 spaces give a WordSpacing of 5. The loop
	        // stops before the last line, so that line is not stretched, and lines without spaces
	        // keep their spacing.
	        int maximumLinesCount = compositeResultingConfiguration.Lines.Count;
	        double biggestLineLength = compositeResultingConfiguration.BiggestWholeLineLength;
			for (int i = 0; i < maximumLinesCount -1; i++){
	        	TextConfiguration line = compositeResultingConfiguration.Lines[i];
	        	if (line.WhiteSpacesCount > 0 && line.WholeLineLength < biggestLineLength){
	        		line.WordSpacing = (biggestLineLength - line.WholeLineLength) / line.WhiteSpacesCount;
	        	}
	        }
		}
		#endregion

		/// <summary>
		/// Returns how many characters at the start of label form one chemical unit. It reads only
		/// the first labelLength characters and uses styles for each character's subscript or
		/// superscript state. A sign with its digits, a run of plain digits, and a
		/// lowercase-dash-uppercase prefix are handled first. Otherwise leading superscript digits,
		/// an uppercase letter, lowercase letters, subscripts and primes are taken, and a
		/// superscript tail may be included. "t-Bu" gives 4, and "C2H5" with subscripted digits
		/// gives 4.
		/// </summary>
		private static int ParseOneElement (char[] label, StyleElement[] styles, int labelLength, bool dontSwapHydrogens) {

			int j;
			StringBuilder elementStringBuilder = new StringBuilder();

			if (labelLength >= 3 && char.IsLower(label[0]) &&
			    TextProcessor<E>.IsDashedChar(label[1]) && char.IsUpper(label[2])) {
				j = 3;
			}else if (TextProcessor<E>.IsDashedChar(label[0]) || label[0] == '+') {
				j = 1;
				while ((j < labelLength) && char.IsDigit(label[j])) {
					j++;
				}
				return j;
			}else if (char.IsDigit(label[0]) && (! styles[0].IsSuperscript())) {
				j = 0;
				while ((j < labelLength) && (char.IsDigit(label[j])) && (! styles[j].IsSuperscript())) {
					j++;
				}
				return j;
			}else {
				j = 0;
				// Leading superscript digits stay with the element letter after them; if no
				// uppercase letter follows, one more character is counted and parsing stops.
				while ((j < labelLength) && (char.IsDigit(label[j])) && (styles[j].IsSuperscript())) {
					j++;
				}
				if (! char.IsUpper(label[j])) {
					return (j + 1);
				}
				elementStringBuilder.Append(label[j]);
				j++;
			}
			// A carbon followed by subscript digits also takes the next uppercase letter, so
			// "C2H5" stays one unit. If the digits run to the end, parsing stops there, and if the
			// next character is not uppercase, one more character is counted and parsing stops.
			if (((label[j - 1] == 'C') && j < labelLength) &&
			    (char.IsDigit(label[j])) && styles[j].IsSubscript()) {
				j++;
				
				while ((j < labelLength) && (char.IsDigit(label[j])) && styles[j].IsSubscript()) {
					j++;
				}
				
				while ((j < labelLength) && (char.IsDigit(label[j])) && styles[j].IsSuperscript()){
					j++;
				}
				
				if (j >= labelLength) {
					return j;
				}
				
				if (! char.IsUpper(label[j])) {
					return (j + 1);
				}
				
				elementStringBuilder = new StringBuilder();
				j++;
			}
			// Lowercase letters that are neither subscript nor superscript complete the element
			// symbol, such as the "l" of "Cl".
			while ((j < labelLength) && (! styles[j].IsSubscript() && (! styles[j].IsSuperscript()) && char.IsLower(label[j]))) {
				elementStringBuilder.Append(label[j]);
				j++;
			}
			
			// Subscripts, formula-styled digits and primes after the symbol belong to the same
			// unit.
			while (j < labelLength) { 
				if (styles[j].IsSubscript()){
					j++;
				} else if (char.IsDigit(label[j]) && styles[j].IsFormula() || label[j] == '\'') {
					j++;
				}else {
					break;
				}
			}
			
			// Scans the superscript run after the unit, with isNumber recording whether it held
			// only digits and points. The scan stops at a dash, a plus or a non-superscript
			// character, and if everything scanned was numeric, the scan point is moved back to
			// where the run began.
			bool isNumber = true;
			int superscriptStart = j;
			int actualConstant = j;
			
			while (superscriptStart < labelLength){
				if (TextProcessor<E>.IsDashedChar(label[superscriptStart]) ||  label[superscriptStart] == '+' || (! styles[superscriptStart].IsSuperscript())){
					if ((superscriptStart > actualConstant) && (isNumber)){
						superscriptStart = actualConstant;
					}
					break;
				}
				if (! char.IsDigit(label[superscriptStart])  &&  label[superscriptStart] != '.'){
					isNumber = false;
				}
				superscriptStart++;
			}
			
			// A superscript run that reaches the end is taken whole. Otherwise the unit ends at
			// the scan point only when that point moved and either the run held other characters
			// or the remaining text is not a known element.
			if (superscriptStart == labelLength){
				j = labelLength;
			}else {
				String superscriptionString = (new String(label)).Substring(superscriptStart,(labelLength - superscriptStart));
				bool isValidElementNumber = PeriodicTable.GetTable().IsElement(superscriptionString);
				if ((superscriptStart > actualConstant) && (! isNumber || ! isValidElementNumber)){
					j = superscriptStart;
				}
			}
			
			// When the unit ends with a lowercase letter directly before a dash and an uppercase
			// letter, that letter is given back, so the next call sees a lowercase-dash-uppercase
			// prefix.
			if ((((labelLength - j) >= 2) && (char.IsLower(label[j - 1]) && TextProcessor<E>.IsDashedChar(label[j]))) &&
			    (char.IsUpper(label[j + 1]))) {
				j--;
			}
			
			// With dontSwapHydrogens, an "H" right after a non-hydrogen symbol and not followed by
			// a letter is parsed recursively, and its length is added to this unit.
			if (((dontSwapHydrogens) && (elementStringBuilder.Length > 0) && (! elementStringBuilder.ToString().Equals("H"))
			     && (j < labelLength) && (label[j] == 'H')) && ((j + 1 == labelLength) || (! char.IsLetter(label[j + 1])))) {
				char[] subLabel = new char[labelLength - 2 * j];
				Array.Copy(label, j, subLabel, 0, labelLength - j);
				int hydrogenLen = TextProcessor<E>.ParseOneElement(subLabel, styles, (labelLength - j), dontSwapHydrogens);
				j += hydrogenLen;
			}
			
			return j;
		}

		/// <summary>
		/// Rotates the first numberOfChars entries of the first labelLength positions to the end of
		/// that range. All four parallel arrays are moved in step, so each character keeps its
		/// style, color and font, and positions from labelLength on are untouched. "ABCDE" with 2
		/// and 4 becomes "CDABE". The moved block is copied out first because the rest is shifted
		/// down over it.
		/// </summary>
		private static void SwapStyles(char[] label, StyleElement[] styles, ParsedElement[] colors, Font[] fonts, int numberOfChars, int labelLength) {
			char[] chars = new char[numberOfChars];
			StyleElement[] thestyles = new StyleElement[numberOfChars];
			ParsedElement[] thecolors = new ParsedElement[numberOfChars];
			Font[] thefonts = new Font[numberOfChars];
			Array.Copy(label, 0, chars, 0, numberOfChars);
			Array.Copy(styles, 0, thestyles, 0, numberOfChars);
			Array.Copy(colors, 0, thecolors, 0, numberOfChars);
			Array.Copy(fonts, 0, thefonts, 0, numberOfChars);
			
			Array.Copy(label, numberOfChars, label, 0, labelLength - numberOfChars);
			Array.Copy(styles, numberOfChars, styles, 0, labelLength - numberOfChars);
			Array.Copy(colors, numberOfChars, colors, 0, labelLength - numberOfChars);
			Array.Copy(fonts, numberOfChars, fonts, 0, labelLength - numberOfChars);
			
			Array.Copy(chars, 0, label, labelLength - numberOfChars, numberOfChars);
			Array.Copy(thestyles, 0, styles, labelLength - numberOfChars, numberOfChars);
			Array.Copy(thecolors, 0, colors, labelLength - numberOfChars, numberOfChars);
			Array.Copy(thefonts, 0, fonts, labelLength - numberOfChars, numberOfChars);
		}

		 
		/// <summary>
		/// Reverses the order of the units in the first titleLen characters, in place. It
		/// repeatedly parses one unit from the front of the unprocessed prefix, rotates that unit
		/// to the end of the prefix, and then shrinks the prefix. "OCH3" with a subscript 3 becomes
		/// "H3CO". A bracketed group moves as one unit, and its contents are reversed recursively.
		/// </summary>
		private static void SwapLabel (char[] theLabel, StyleElement[] styles, ParsedElement[] colors, Font[] fonts, int titleLen, bool dontSwapHydrogens) {
			
			// Labels starting with "NOT " are left unchanged.
			if (titleLen > 4 && new String(theLabel).StartsWith("NOT ")) {
				return; 
			}
			
			int labelLen;
			int ll = titleLen;
			do {
				//--- swap substituents in parentheses like (CH3)

				if (TextProcessor<E>.IsOpenParenthesis(theLabel[0])){ 
					// The matching close bracket is found by counting depth. Bracket kinds are not
					// told apart, so "(" can be closed by "]".
					int numberOfParentheses = 1;
					int i = 0;
					do {
						i++;
						if (TextProcessor<E>.IsOpenParenthesis(theLabel[i]))
							numberOfParentheses++;
						
						if (TextProcessor<E>.IsCloseParenthesis(theLabel[i]))
							numberOfParentheses--;
					} while ((i < ll - 1 && numberOfParentheses > 0));
					
					// An unmatched bracket is treated as a one-character unit.
					if (numberOfParentheses != 0) {
						labelLen = 1;
					} else {
						labelLen = i + 1;
						
						// Subscript digits after the close bracket, as in "(CH3)2", move with the
						// group.
						while (labelLen < ll && (char.IsDigit(theLabel[labelLen]) && styles[labelLen].IsSubscript())) {
							labelLen++;
						}
						
						// firstIndexToShift is where the bracket's contents begin: after "[NOT ",
						// after "[" followed by a dash, or after the single open bracket, and then
						// past any spaces.
						int firstIndexToShift = 0;
						if (i > 5 && new String(theLabel).StartsWith("[NOT ")) {
							firstIndexToShift = 5;
						} else if (i > 2 && theLabel[0] == '[' && TextProcessor<E>.IsDashedChar(theLabel[1])) {
							firstIndexToShift = 2;
						} else {
							firstIndexToShift = 1;
						}
						while ((firstIndexToShift < i) && (theLabel[firstIndexToShift] == ' ')){
							firstIndexToShift++;
						}
						
						// Reverses the contents while the brackets stay in place: the opening part
						// is rotated out, the contents are reversed, and then the contents and the
						// closing part are rotated back. "(CH3)2" becomes "CH3)2(", then "H3C)2(",
						// then ")2(H3C", and finally "(H3C)2".
						TextProcessor<E>.SwapStyles(theLabel, styles, colors, fonts, firstIndexToShift, labelLen);
						TextProcessor<E>.SwapLabel(theLabel, styles, colors, fonts, (i-firstIndexToShift), dontSwapHydrogens);
						TextProcessor<E>.SwapStyles(theLabel, styles, colors, fonts, (i-firstIndexToShift), labelLen);
						TextProcessor<E>.SwapStyles(theLabel, styles, colors, fonts, (labelLen-i), labelLen);
					}
				}
				else{
					// Outside brackets, the unit length comes from ParseOneElement.
					labelLen = TextProcessor<E>.ParseOneElement(theLabel, styles, ll, dontSwapHydrogens);
				}
				// The unit is rotated behind the rest of the prefix only when something remains
				// after it; a last unit is already in place.
				if (labelLen < ll) {
					TextProcessor<E>.SwapStyles(theLabel, styles, colors, fonts, labelLen, ll);
				}
				ll -= labelLen;
			} while (ll > 0);
		}

		/// <summary>
		/// Any of the three opening bracket kinds counts; SwapLabel pairs it with any closing kind.
		/// </summary>
		private static bool IsOpenParenthesis (char c) {
			if (c == '(' || c == '[' || c == '{') {
				return true;
			}
			return false; 
		}

		private static bool IsCloseParenthesis (char c) {
			if (c == ')' || c == ']' || c == '}') {
				return true;
			}
			return false; 
		}
		 
		/// <summary>
		/// Compares c against each entry of DASHED_CHARS.
		/// </summary>
		private static bool IsDashedChar (char c) {
			bool dashed = false;
			for (int i = 0; i < TextProcessor<E>.DASHED_CHARS.Length; i++) {
				if (c == TextProcessor<E>.DASHED_CHARS[i]){
					dashed = true;
					break;
				}
			}
			return dashed;
		}
		
		/// <summary>
		/// Matches only character code 183.
		/// </summary>
		private static bool IsBulletChar (char c) {
			if (c == 183)
				return true;
			return false; 
		}
					
		//--- This removes the inner <s> elements from within a label element.
		//--- For example <t><s>P(OEt)</s><s><font vertical-shift ... >3</font></s></t>.
		//--- This will convert the above element into <te><s>P(OEt)</s><s>3</s></t>.

		public static void ProcessFormula (ParsedElement text) {
						
			// Rewrites the element's "S" children in place. The old children are removed and
			// merged into one label with per-character style, font and color, and digits and signs
			// in formula-styled text are marked as subscripts or superscripts. The label may be
			// reordered for its caption position, and new children are then built from each
			// stretch of characters that share style, color and font.
			List<ParsedElement> seqs = text.GetElements("S");
			text.RemoveAllElements(seqs);
			List<ParsedElement> newseqs = new List<ParsedElement>();
			StringBuilder collectedLabelBuilder = new StringBuilder();
			// Holds each sequence's start offset in the merged label, plus one final entry for the
			// total length; values "P(OEt)" and "3" give [0, 6, 7].
			int[] sequenceBeginAndEnds = new int[seqs.Count+1];
			int i = 0;
			String[] sequences = new String[seqs.Count];
			String captionPosi = null;
			
			// A LabelDisplay other than "Auto" forces a "Left" position and copies a "Right" or
			// "Center" value to LabelJustification; otherwise LabelAlignment itself gives the
			// position.
			if (text.HasAttribute("LabelAlignment")){
				if (text.HasAttribute("LabelDisplay")  && (!text.GetAttribute("LabelDisplay").Equals("Auto"))){
					captionPosi = "Left";
					String caption = text.GetAttribute("LabelDisplay");
					if ((caption.Equals("Right") || caption.Equals("Center"))){
						text.AddAttribute("LabelJustification",text.GetAttribute("LabelDisplay"));
					}
				}else {
					captionPosi = text.GetAttribute("LabelAlignment");
				}
			}
			
			foreach (ParsedElement seq in seqs){
				String seqValue = seq.Value;
				
				// Above and Below captions drop the sequences' own newlines, since the reordering
				// below inserts its own.
				if (captionPosi != null && (captionPosi.Equals("Above") || captionPosi.Equals("Below"))){
					seqValue = seqValue.Replace("\n", "");
				}
				
				sequenceBeginAndEnds[i + 1] = sequenceBeginAndEnds[i] + seqValue.Length;
				collectedLabelBuilder.Append(seqValue);
				sequences[i] = seqValue;
				i++;
			}
			String collectedLabel = collectedLabelBuilder.ToString();
			char[] label = collectedLabel.ToCharArray();
			
			StyleElement[] styles = new StyleElement[label.Length];
			Font[] fonts = new Font[label.Length];
			ParsedElement[] colors = new ParsedElement[label.Length];
			i = 0;
			// Every character of a sequence shares that sequence's Font instance, style and first
			// Color child; a sequence without a Color child makes the indexing throw.
			foreach (ParsedElement seq in seqs){
				Font font = Font.CreateFromElement(seq);
				ParsedElement color = seq.GetElements("Color")[0];
				for (int x = sequenceBeginAndEnds[i]; x < sequenceBeginAndEnds[i+1]; x++){
					styles[x] = font.Style;
					fonts[x] = font;
					colors[x] = color;
				}
				i++;
			}
			
			// dashcount is the number of dashes in the whole label. A dash that becomes a
			// subscript is taken off the count, and while more than one dash remains, no dash is
			// raised to a superscript.
			int dashcount = 0;
			for (int x = 0; x < label.Length; x++) {
				if (TextProcessor<E>.IsDashedChar(label[x])){
					dashcount++;
				}
			}
			
			bool wasNumber = false;
			for (i = 0; i < seqs.Count; i++) {
				ParsedElement seq = seqs[i];
				String seqValue = sequences[i];
				char[] chars = seqValue.ToCharArray();
				for (int j = 0; j < chars.Length; j++) {
					char c = chars[j];
					int x = sequenceBeginAndEnds[i] + j;
					char last = (char)0;
					if (x > 0) {
						last = label[x-1];
					}
					// Only characters with a formula style are reclassified; any other character
					// clears wasNumber and keeps its style.
					if (styles[x].IsFormula()) {
						
						if (! wasNumber) {
							wasNumber = true;
						}

						// The first character of a sequence keeps its style when it opens the
						// label or follows something other than a letter or a closing bracket.
						if (wasNumber && j == 0) {
							if (i == 0){
								continue;
							}
							if (styles[x].IsFormula() && (! char.IsLetter(last)) && (! TextProcessor<E>.IsCloseParenthesis(last))) {
								continue;
							}
						}
						

						// A digit after the decimal separator takes the previous character's
						// style, so one number keeps one style.
						if (char.IsDigit(c) && last == TextProcessor<E>.DECIMAL_SEPARATOR) {
							styles[x] = styles[x-1];
						} else {
							// Digits, signs and bullets that follow whitespace, punctuation or an
							// opening bracket keep their style.
							if ((char.IsDigit(c) || c == '+' || TextProcessor<E>.IsDashedChar(c) || TextProcessor<E>.IsBulletChar(c)) && 
							    (char.IsWhiteSpace(last) ||  last == TextProcessor<E>.DECIMAL_SEPARATOR || last == '.' || last == ',' || 
							     last == ':' || last == ';' || TextProcessor<E>.IsOpenParenthesis(last))) {
								continue;
							}
							// A sign or bullet followed by a letter keeps its style, unless the
							// other sign (a plus for a dash, a dash for a plus) appears later in
							// the label.
							if (c == '+' || TextProcessor<E>.IsDashedChar(c) || TextProcessor<E>.IsBulletChar(c)) {
								if ((x + 1 < label.Length) && (char.IsLetter(label[x+1]))) {
									
									bool found = false;
									if (TextProcessor<E>.IsDashedChar(c)){
										if (collectedLabel.IndexOf('+',x+1) != -1){
											found = true;
										}
									}
									else if (c == '+'){
										for (int d = 0; d < TextProcessor<E>.DASHED_CHARS.Length; d++) {
											if (collectedLabel.IndexOf(TextProcessor<E>.DASHED_CHARS[d],x+1) != -1){
												found = true;
												break;
											}
										}
									}
									
									if (! found){
										continue;
									}
								}
								// A sign keeps its style when the digit after it starts the next
								// sequence and that digit is not formula-styled.
								if ((((x + 1 < label.Length) && (char.IsDigit(label[x+1]))) &&
								     ((i+1 < sequenceBeginAndEnds.Length) && (sequenceBeginAndEnds[i+1] == x+1))) &&
								    (! styles[x+1].IsFormula())) {
									continue;
								}
								// A dash between a subscript digit and another digit becomes a
								// subscript too when a third digit follows or the first digit is
								// the smaller, as in "C1-4"; it then stops counting toward
								// dashcount.
								if ((((TextProcessor<E>.IsDashedChar(c) && (x > 0) && char.IsDigit(last))
								      && styles[x-1].IsSubscript()) && ((x + 1 < label.Length) && char.IsDigit(label[x+1])))
								    && ! ((! ((x + 2 < label.Length) && char.IsDigit(label[x+2]))) && ! (label[x-1] < label[x+1]))) {
									styles[x] = styles[x].DeriveSubscript();
									dashcount--;
									continue;
								}
								if (TextProcessor<E>.IsDashedChar(c) && dashcount > 1) {
									continue;
								}
								// Any sign or bullet still unclassified becomes a superscript.
								styles[x] = styles[x].DeriveSuperscript();
							}
							// A digit continues the style of a preceding digit, sign or bullet, so
							// a multi-digit subscript keeps one style; otherwise it becomes a
							// subscript, like the 2 in "H2O".
							if (char.IsDigit(c)) {
								if (char.IsDigit(last) || last == '+' || TextProcessor<E>.IsDashedChar(last) || TextProcessor<E>.IsBulletChar(last)) {
									styles[x] = styles[x-1];
								}else {
									styles[x] = styles[x].DeriveSubscript();
								}
							}else if (c == TextProcessor<E>.DECIMAL_SEPARATOR) {
								// A decimal separator after a digit joins that digit's style.
								if (char.IsDigit(last)) {
									styles[x] = styles[x-1];
								}
							}
						}
					} else {
						wasNumber = false;
					}
				}
			}
			// Reordering needs more than one character, and a label that starts with an opening
			// bracket is reordered only for a Right position.
			if (captionPosi != null && label.Length > 1){
				if (captionPosi.Equals("Right") || (! TextProcessor<E>.IsOpenParenthesis(label[0]))){
					if (captionPosi.Equals("Below")){
						// Below: a newline is inserted after the first unit, so that unit stays on
						// the first line and the rest goes underneath. The newline takes the
						// style, color and font of the character before it.
						int numberOfCharacters = TextProcessor<E>.ParseOneElement(label, styles, label.Length, false);
						StringBuilder labelWithBr = new StringBuilder();
						labelWithBr.Append(collectedLabel);
						labelWithBr.Insert(numberOfCharacters, "\n");
						collectedLabel = labelWithBr.ToString();
						label = collectedLabel.ToCharArray();
						StyleElement[] styles1 = new StyleElement[styles.Length + 1];
						Array.Copy(styles, 0, styles1, 0, (numberOfCharacters));
						styles1[numberOfCharacters] = styles1[numberOfCharacters - 1];
						Array.Copy(styles, numberOfCharacters, styles1, (numberOfCharacters + 1), (styles.Length - numberOfCharacters));
						styles = styles1;
						ParsedElement[] colors1 = new ParsedElement[colors.Length + 1];
						Array.Copy(colors, 0, colors1, 0, numberOfCharacters);
						colors1[numberOfCharacters] = colors1[numberOfCharacters - 1];
						Array.Copy(colors, numberOfCharacters, colors1, (numberOfCharacters + 1), (colors.Length - numberOfCharacters));
						colors = colors1;
						Font[] fonts1 = new Font[fonts.Length + 1];
						Array.Copy(fonts, 0, fonts1, 0, numberOfCharacters);
						fonts1[numberOfCharacters] = fonts1[numberOfCharacters - 1];
						Array.Copy(fonts, numberOfCharacters, fonts1, (numberOfCharacters + 1), (fonts.Length - numberOfCharacters));
						fonts = fonts1;
					}else if (captionPosi.Equals("Above")){
						// Above: a newline is appended and the first unit is rotated to the end,
						// so the rest of the label comes first; "XY" with the unit "X" becomes
						// "Y\nX".
						int numberOfCharacters = TextProcessor<E>.ParseOneElement(label, styles, label.Length, false);
						collectedLabel = collectedLabel + "\n";
						label = collectedLabel.ToCharArray();
						StyleElement[] styles1 = new StyleElement[styles.Length + 1];
						Array.Copy(styles, 0, styles1, 0, styles.Length);
						styles = styles1;
						styles[styles.Length-1] = styles[styles.Length - 2];
						ParsedElement[] colors1 = new ParsedElement[colors.Length + 1];
						Array.Copy(colors, 0, colors1, 0, colors.Length);
						colors = colors1;
						colors[colors.Length-1] = colors[colors.Length - 2];
						Font[] fonts1 = new Font[fonts.Length + 1];
						Array.Copy(fonts, 0, fonts1, 0, fonts.Length);
						fonts = fonts1;
						fonts[fonts.Length - 1] = fonts[fonts.Length - 2];
						TextProcessor<E>.SwapStyles(label, styles, colors, fonts, numberOfCharacters, label.Length);
						collectedLabel = new String(label);
					}else if (captionPosi.Equals("Right")){
						// Right: the units are reversed, so "OCH3" becomes "H3CO".
						TextProcessor<E>.SwapLabel(label, styles, colors, fonts, label.Length, false);
						collectedLabel = new String(label);
					}
					
				}

			}
			List<int> changingPoints = new List<int>();
			
			// A run boundary is recorded wherever style, color or font differs from the previous
			// character; the final entry closes the last run.
			for (i = 1; i < styles.Length; i++){
				
				if (! ((styles[i].Equals(styles[i-1])) && (TextProcessor<E>.EqualColors(colors[i], colors[i-1]))
				    && (fonts[i].Equals(fonts[i-1])))) {
					changingPoints.Add(i);
				}
			}
			changingPoints.Add(styles.Length);
			int initialIndex = 0;
			// Ids are the run number zero-padded to the digit count of the number of runs, so 12
			// runs give "01" to "12".
			int seqNumberOfLength = Convert.ToString(changingPoints.Count).Length;
			for (i = 0; i < changingPoints.Count; i++) {
				int endIndex = changingPoints[i];
				StyleElement style = styles[initialIndex];
				String thetext = collectedLabel.Substring(initialIndex,endIndex-initialIndex);
				ParsedElement seqelem = new ParsedElement();
				seqelem.Id = CDXMLParser.ZeroPadString(Convert.ToString(i+1),seqNumberOfLength);
				seqelem.Value = thetext;
				seqelem.Name = "S";
				seqelem.AddElement(colors[initialIndex]);
				Font font = fonts[initialIndex];
				// Formula styles pass through DeriveFormula, and the run's style is assigned onto
				// the Font taken from its first character before the attributes are written.
				if (style.IsFormula()) {
					style = style.DeriveFormula();
				} 
				font.Style = style;
				seqelem.AddAttribute("Face", font.Style.Face);
				seqelem.AddAttribute("Font", font.Name);
				seqelem.AddAttribute("CharSet", font.CharSet);
				double dsize = double.Parse(font.Size);
				// A size outside the open range 0 to 1000 is replaced by "10.0"; a size that does
				// not parse throws FormatException.
				if ((dsize > 0) && (dsize < 1000)) {
					seqelem.AddAttribute("Size", font.Size);
				} else {
					seqelem.AddAttribute("Size", "10.0");
				}
				newseqs.Add(seqelem);
				initialIndex = endIndex;
			}
			
			//--- Finally add new sequences to the text element.
			
			text.AddAllElements(newseqs);
		}
		
		/// <summary>
		/// Two color elements count as equal when their converted colors are equal, so two elements
		/// written differently for the same color do not split a run.
		/// </summary>
		private static bool EqualColors(ParsedElement colorElement1, ParsedElement colorElement2){
			translator.graphics.Color firstColor = TextProcessor<E>.ConvertColor(colorElement1);
			translator.graphics.Color secondColor = TextProcessor<E>.ConvertColor(colorElement2);
			
			return firstColor.Equals(secondColor);
		}
		
		/// <summary>
		/// This method creates the Point the will be used to create 
		/// the shape representing text.
		/// The attribute P is considered and the position is calculated
		/// </summary>
		/// <returns>
		/// A <see cref="translator.utils.Point"/>
		/// </returns>
		protected virtual translator.utils.Point GetPosition()
		{
			translator.utils.Point result;		
			ParsedElement element = Element;
			
			// The "P" attribute is turned into a point by ParseCoords; subclasses can override
			// this to place the text elsewhere.
			String position = element.GetAttribute("P");
			result = ParseCoords(position, element);	
			return result;
		}	
	}
}
