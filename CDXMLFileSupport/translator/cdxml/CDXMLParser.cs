/*
 * Reads a CDXML document from a file or a stream with XmlSerializer into the cdxml.dom classes,
 * then turns it into a tree of ParsedElement and ParsedPage objects held by a ParsedStructure.
 * Parse calls BuildStructure, which loads the document's drawing defaults into the shared
 * CDXMLEnvironment singleton and then walks each page. Fragments, groups, graphics, arrows, texts,
 * tables and other objects on a page are each handed to their own Parse method. The fields
 * xOffset, yOffset and zOrder carry the placement of nested pages and tables, and
 * SetPageProperties stamps them onto elements. Graphics replaced by an arrow wait in the graphics
 * dictionary until that arrow, or CheckUnparsedElements, takes them. Callers set Source, call
 * Parse, then read ParsedStructure.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using translator;
using translator.cdxml.dom;
using translator.processors;
using translator.sources;
using translator.utils;
using translator.logging;
using translator.sources.impl;
using translator.processors.cdxml;
using System.Collections.Generic;
using System.Text;

using translator.cddom.properties;

namespace translator.cdxml
{
	/// <summary>
	/// This class is an implementation of the <code>IParser</code> interface. 
	/// It has to parses a valid CDXML file and build a <code>ParsedStructure</code> object tree. 
	/// </summary>
    public partial class CDXMLParser : IParser
	{

		private const string DTD_URL = "http://www.lanvetec.com/xml/cdxml.dtd";
		/// <summary>
		/// Default arrowhead used for parsing
		/// </summary>
		private const string DEFAULT_ARROWHEAD_TYPE = "Solid";
		/// <summary>
		/// Relative width of the arrow head.
		/// </summary>
		private const double ARROW_HEAD_WIDTH_PROPORTION = 0.25;
		/// <summary>
		/// Relative width of the arrow head's center.
		/// </summary>
		private const double ARROW_HEAD_CENTER_SIZE_PROPORTION = 0.875;
		/// <summary>
		/// Default graphic arrow spacing
		/// </summary>
		private const string DEFAULT_GRAPHIC_ARROW_SHAFT_SPACING = "300";
		/// <summary>
		/// New line character
		/// </summary>
		private const string NEW_LINE = "\n";
		/// <summary>
		/// Boundingbox constants
		/// </summary>
		private const int BOUNDINGBOX_LEFT = 0;
		/// <summary>
		/// Indexes into a space-separated "left top right bottom" string; BuildStructure and
		/// AddDefaultSymbolLabel read the box through these positions.
		/// </summary>
		private const int BOUNDINGBOX_TOP = 1;
		private const int BOUNDINGBOX_RIGHT = 2;
		private const int BOUNDINGBOX_BOTTOM = 3;
		/// <summary>
		/// Default strokewidths, font parameters, character set, hash spacing, bond spacing and margin width
		/// </summary>
		private const string DEFAULT_LINE_WIDTH = "1.0";
		/// <summary>
		/// Fallbacks are kept as strings and run through double.Parse in BuildStructure only when
		/// the root node lacks the attribute, so they must parse under the current culture.
		/// </summary>
		private const string DEFAULT_BOLD_WIDTH = "4.0";
		private const string DEFAULT_BOND_SPACING = "12.0";
		private const string DEFAULT_HASH_SPACING = "2.7";
		private const string DEFAULT_MARGIN_WIDTH = "2.0";
		private const string DEFAULT_LABEL_SIZE = "10";
		private const string DEFAULT_FONT_NAME = "Arial";
		private const string DEFAULT_STRING_CHAR_SET = "iso-8859-1";
		private const string DEFAULT_TEXT_VISIBLE = "true";
		/// <summary>
		/// Compared with a case-sensitive Equals against Visible attributes of texts and grid
		/// parts, so any other value counts as visible.
		/// </summary>
		private const string NOT_VISIBLE = "no";

		/// <summary>
		/// Number of digits used for the ids of stoichiometry grid texts
		/// </summary>
		private const int SGDATUM_NUMBER_OF_DIGITS = 3;
		
		/// <summary>
		/// Default Height of a page
		/// </summary>
		private const double DEFAULT_BOTTOM = 720.0;
		/// <summary>
		/// Default width of a page
		/// </summary>
		private const double DEFAULT_RIGHT = 540.0;
		

		/// <summary>
		/// ProcessorFactory
		/// </summary>
		private ProcessorFactory processorFactory;

		/// <summary>
		/// Colors for background and default colors for foreground use
		/// </summary>
		private static string BACKGROUND_COLOR = "2";
		/// <summary>
		/// Keys into the colors dictionary: CreateColorTable stores table entries under "2", "3",
		/// and so on, so "2" is the first table color and "3" the second.
		/// </summary>
		private static string FOREGROUND_COLOR = "3";
		/// <summary>
		/// Used only when the document has no color table; ParseHexadecimalRgbColor reads them as
		/// alpha, blue, green, red, so the first has every channel at 255 and the second has alpha
		/// 255 with the color channels at 0.
		/// </summary>
		private static string RGBA_BACKGROUND_COLOR = "0xffffffff";
		private static string RGBA_FOREGROUND_COLOR = "0xff000000";
        

		/// <summary>
		/// Structure to hold basic parsed objects
		/// </summary>
		private ParsedStructure resultingStructure;
		/// <summary>
		/// ISource that is wrapping passed file
		/// </summary>
		private ISource parseableSource;
		/// <summary>
		/// Index for the font to be used
		/// </summary>
		private String labelFontIndex;
		/// <summary>
		/// Font table ids taken from the root's LabelFont and CaptionFont attributes;
		/// labelFontIndex is read again in ParseNode to pick the character set for connection-point
		/// labels.
		/// </summary>
		private String captionFontIndex;

		/// <summary>
		/// Document-wide element
		/// </summary>
		private ParsedElement documentElement;

		/// <summary>
		/// Wrapper for document attributes.
		/// </summary>
		private DocumentProperties documentProperties;

		/// <summary>
		/// Environment containing the predefined drawing variables
		/// </summary>
		CDXMLEnvironment environment;

		/// <summary>
		/// Used to name parsed texts
		/// </summary>
		private int lastFontId = 0;

		/// <summary>
		/// Hash to keep track of <code>font</code> nodes
		/// </summary>
		private Dictionary<string, font> fonts = new Dictionary<string, font>();
		/// <summary>
		/// Hash to keep track of <code>color</code> nodes
		/// </summary>
		private Dictionary<string, color> colors = new Dictionary<string, color>();
		/// <summary>
		/// Hash to keep track of <code>graphic</code> nodes
		/// </summary>
		private Dictionary<string, graphic> graphics = new Dictionary<string, graphic>();

		private static XmlReader internalXMLReader = null;

		/// <summary>
		/// XmlSerializer to deserialize the ccdl.
		/// </summary>
		private XmlSerializer serializer;

		/// <summary>
		/// x and y offset of the current page
		/// </summary>
		private string xOffset = "0";
		/// <summary>
		/// Offsets of the page being parsed, kept as strings because they are copied straight into
		/// XOffset and YOffset attributes. ParsePage raises them for pages with BoundsInParent and
		/// restores the earlier values when it returns.
		/// </summary>
		private string yOffset = "0";
		/// <summary>
		/// zOrder, for tables containing several fragments (for fragment overlapping)
		/// </summary>
		private int zOrder = 0;
		//count of pages generated (even if tables have no page, they generate one)
		private int pageNumber = 1;
		/// <summary>
		/// Counter behind the ObjectTag1, ObjectTag2, ... ids. This class never resets it, so the
		/// ids keep growing across pages.
		/// </summary>
		private int objectTagID = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		public CDXMLParser()
		{
			// The parser only creates this factory and exposes it through the ProcessorFactory
			// property.
			processorFactory = new CDXMLProcessorFactory();
		}

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <value>The source.</value>
		public ISource Source 
		{
			set 
			{
				// Parse builds a reader only when this is a FileImpl or a StreamImpl.
				parseableSource = value;
			}
		}

		/// <summary>
		/// Gets the parsed structure.
		/// </summary>
		public ParsedStructure ParsedStructure
		{
			get
			{
				// Null until Parse has reached BuildStructure; each Parse call creates a new
				// structure.
				return resultingStructure;
			}
		}

		/// <summary>
		/// Gets the parsed structure.
		/// </summary>
		public ParsedStructure Structure
		{
			get
			{
				// Returns the same object as ParsedStructure.
				return resultingStructure;
			}
		}

		/// <summary>
		/// Gets the processor factory.
		/// </summary>
		public ProcessorFactory ProcessorFactory
		{
			get
			{
				return processorFactory;
			}
		}

		/// <summary>
		/// Gets the document properties.
		/// </summary>
		public DocumentProperties DocumentProperties
		{
			get
			{
				// Created by BuildStructure; it holds the document bounding box, set only when the
				// root has one, and the background color.
				return documentProperties;
			}
		}

        /// <summary>
        /// Parses this instance.
        /// </summary>
		public void Parse() 
		{
			// Failures while reading, deserializing or building are all turned into a
			// ParserException after the stack trace has been printed.
			try 
			{		
				// Deserialization maps the whole XML document onto the CDXML root class and its
				// child DOM types in one step.
				serializer = new XmlSerializer(typeof(CDXML));
				
				CDXML rootNode = null;

				XmlTextReader xmlReader = null;

				// Files are opened by name, while streams are passed to the reader directly.
				if (parseableSource is FileImpl) 
				{
					xmlReader = new XmlTextReader(((FileImpl) parseableSource).Name);
				} 
				else 
				{
					if (parseableSource is StreamImpl) 
					{
                        xmlReader = new XmlTextReader((StreamReader) parseableSource);
					}
				}

				if (xmlReader != null) 
				{
					// WhitespaceHandling.All makes the reader report every whitespace node, and a
					// null XmlResolver stops external resources such as a DTD from being resolved.
					xmlReader.WhitespaceHandling = WhitespaceHandling.All;
					xmlReader.Normalization = true;
					xmlReader.XmlResolver = null;
				}

				rootNode = (CDXML) serializer.Deserialize(xmlReader);

				// Creates the ParsedStructure objects out of the
				// document object model
				this.resultingStructure = new ParsedStructure();
				// BuildStructure adds pages to resultingStructure, so the structure has to be
				// created on the line before.
				BuildStructure(rootNode);
			}
			catch(System.IO.FileNotFoundException e) 
			{
				// Only a missing file gets its own message; in both catch blocks the stack trace
				// goes to standard error.
				translator.utils.ExceptionUtils.WriteStackTrace( e, Console.Error );
				throw new ParserException("File not found.");
			}
            catch (Exception ex) 
			{
				translator.utils.ExceptionUtils.WriteStackTrace( ex, Console.Error );
				// Every other failure lands here and is rethrown with this one message. That
				// includes errors inside BuildStructure, such as a missing BondLength or an
				// unknown font id.
				throw new ParserException("Unsupported file format.");
			}
		}

        /// <summary>
        /// build the structure
        /// </summary>
        /// <param name="rootNode"></param>
		private void BuildStructure(CDXML rootNode) 
		{
			// Fresh DocumentProperties and document element for this parse. documentElement keeps
			// the raw BoundingBox string, which ParseStoichiometryGrid later copies as PageWidth.
			documentProperties = new DocumentProperties();

			//construct page
			documentElement = new ParsedElement();

			if( rootNode.BoundingBox != null )
			{
				// The box is "left top right bottom", and width and height are differences. For
				// example "10 20 550 740" gives the top-left corner (10, 20), width 540 and height
				// 720.
				string[] dimensions = rootNode.BoundingBox.Split(' ');

				Point topLeft = new Point( double.Parse(dimensions[BOUNDINGBOX_LEFT]), double.Parse(dimensions[BOUNDINGBOX_TOP]) );
				double width = double.Parse(dimensions[BOUNDINGBOX_RIGHT]) - topLeft.X;
				double height = double.Parse(dimensions[BOUNDINGBOX_BOTTOM]) - topLeft.Y;

				BoundingBox docBoundingBox = new BoundingBox( topLeft, width, height );
				documentProperties.BoundingBox = docBoundingBox;

				documentElement.AddAttribute( "BoundingBox", rootNode.BoundingBox );
			}

			// The environment is a shared singleton, so it is cleaned before use. It must be
			// fetched before CreateColorTable, which writes its background and foreground colors.
			environment = (CDXMLEnvironment) CDXMLEnvironment.Instance;

			environment.CleanUpEnvironment();

			// Fonts are loaded first because the caption and label lookups below index into the
			// fonts dictionary. The color table sets the environment colors that the next line
			// converts for the document properties.
			CreateFontTable(rootNode);
			CreateColorTable(rootNode);

			documentProperties.BackgroundColor = CDXMLProcessor<CDXMLEnvironment>.ConvertColor( environment.BackgroundColor );

			// Each drawing default comes from the root node when present and otherwise from the
			// string constants above.
			if(rootNode.LineWidth != null) 
			{
				environment.LineWidth = double.Parse(rootNode.LineWidth);
			} 
			else 
			{
				environment.LineWidth = double.Parse(DEFAULT_LINE_WIDTH);
			}

			if(rootNode.BoldWidth != null)
			{
				environment.BoldWidth = double.Parse(rootNode.BoldWidth);
			} 
			else 
			{
				environment.BoldWidth = double.Parse(DEFAULT_BOLD_WIDTH);
			}

			if(rootNode.BondSpacing != null) 
			{
				environment.BondSpacing = double.Parse(rootNode.BondSpacing);
			} 
			else 
			{
				environment.BondSpacing = double.Parse(DEFAULT_BOND_SPACING);
			}

			// BondLength has no fallback: a missing attribute makes double.Parse throw, and Parse
			// then reports an unsupported file format.
			environment.BondLength = double.Parse(rootNode.BondLength);

			if(rootNode.HashSpacing != null) 
			{
				environment.HashSpacing = double.Parse(rootNode.HashSpacing);
			} 
			else 
			{
				environment.HashSpacing = double.Parse(DEFAULT_HASH_SPACING);
			}

			if(rootNode.MarginWidth != null) 
			{
				environment.MarginWidth = double.Parse(rootNode.MarginWidth);
			} 
			else 
			{
				environment.MarginWidth = double.Parse(DEFAULT_MARGIN_WIDTH);
			}

			if( rootNode.LabelSize != null ) 
			{
				environment.LabelFontSize = double.Parse(rootNode.LabelSize);
			} 
			else 
			{
				environment.LabelFontSize = double.Parse(DEFAULT_LABEL_SIZE);
			}

			// Without a CaptionSize, the caption font size is not assigned here.
			if( rootNode.CaptionSize != null ) 
			{		
				environment.CaptionFontSize = double.Parse(rootNode.CaptionSize);
			}

			captionFontIndex = rootNode.CaptionFont;
			// A font id that is not in the font table throws KeyNotFoundException. Without a
			// CaptionFont the caption font is left unassigned, while the label font below falls
			// back to Arial.
			if(captionFontIndex != null) 
			{
				environment.CaptionFont = fonts[captionFontIndex].name;
			} 

			labelFontIndex = rootNode.LabelFont;
			if(labelFontIndex != null) 
			{
				environment.LabelFont = fonts[labelFontIndex].name;
			} 
			else 
			{
				environment.LabelFont = DEFAULT_FONT_NAME;
			}
			// LabelFace and Name are copied as given, null included. Name later feeds
			// UnderscoreFileName when embedded images are named.
			environment.LabelFace = rootNode.LabelFace;
			environment.FileName = rootNode.Name;

			// Iterate through the pages
			page[] pages = rootNode.page;

			// Each top-level page becomes one ParsedPage of the structure; pages inside tables are
			// added to their table's page instead.
			foreach( page p in pages)
			{
				resultingStructure.AddElement( ParsePage(p) );
			}

			// Runs after every page has been parsed, so it works on all the bonds and nodes
			// registered in the environment during this parse.
			environment.CalculateBondMitering();
		}

		/// <summary>
		/// Parses the node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="currentPage">The current page.</param>
		private List<ParsedElement> ParseNode(n node, ParsedPage currentPage, string fragmentId) 
		{
			// Returns the node's text labels and object tags, plus the node element itself only
			// for the special node kinds tested below; a plain atom contributes only its label and
			// tags.
			List<ParsedElement> result = new List<ParsedElement>();
		
			ParsedElement atomLabel = null;

			// The P attribute is stored before SetPageOffset rewrites node.p further down, so the
			// N element keeps the unshifted position.
			ParsedElement element = new ParsedElement();
			element.Environment = environment;
            element.Name = "N";
			element.Id = node.id;

			// Position of node
			element.AddAttribute( "P", node.p );
			if( node.Z != null) element.ZOrder = int.Parse(node.Z);

			// Iterate through node and sign different node types for processing
			if( node.Items != null )
			{
				foreach ( object o in node.Items )
				{
					// Text
					if( o is t ) 
					{
						t textNode = ( t ) o;
						// Each text child is parsed with the node's Z as the parent order and with
						// the node supplying LabelDisplay. The first element of the result is kept
						// as the atom label, and a later text child replaces an earlier one.
						atomLabel = ParseText( textNode, node.Z, node )[0];
						result.Add(atomLabel);
						SetPageProperties(atomLabel);
					} else if(o is objecttag){
						// Object tags on a node are owned by the N element, and each call returns
						// one ObjectTag element.
						result.AddRange(ParseObjectTag((objecttag)o, element));
					}
				}
			}

			// The environment receives the node with its position moved by the page offsets.
			// SetPageOffset rewrites node.p in place, so any later read of node.p sees the shifted
			// value.
			if (atomLabel != null) {
				environment.AddN( SetPageOffset(node), atomLabel );
			} else {
				environment.AddN( SetPageOffset(node) );
			}


			// Create atom for atom nodes, or nodes of type ExternalConnectionPoint(for CnP),
			// VariableAttachment(for Markush structures) or MultiAttachment (for multivalent Markush)
            if (node.HDot != null && StringUtils.EqualsIgnoreCase(node.HDot, "Yes") || node.HDash != null && StringUtils.EqualsIgnoreCase(node.HDash, "Yes")
				|| node.NodeType != null && (StringUtils.EqualsIgnoreCase(node.NodeType, "ExternalConnectionPoint") || StringUtils.EqualsIgnoreCase(node.NodeType, "VariableAttachment" ) 
				|| StringUtils.EqualsIgnoreCase( node.NodeType, "MultiAttachment" ))) 
			{
				// H-Dot and h-Dash properties of nodes
				if(node.HDot != null) 
				{
					// This block is reached only when HDot or HDash is "Yes" in any case, or when
					// NodeType is ExternalConnectionPoint, VariableAttachment or MultiAttachment;
					// only the attributes present on the node are copied.
					element.AddAttribute("HDot", node.HDot);
				}
				if(node.HDash != null) 
				{
					element.AddAttribute("HDash", node.HDash);
				}
				// Per default, atoms have no types, but CnP and VariableAttachments do ...
				if(node.NodeType != null) 
				{
					element.AddAttribute( "NodeType", node.NodeType );
				}
				if(node.LineWidth != null) 
				{
					element.AddAttribute( "LineWidth", node.LineWidth );
				}

				// Add all the colour information available to this element.
				element.AddElement(ParseColor(node.fgRGBA, node.color));

				// ExternalConnectionType is read for every special node but used only for
				// ExternalConnectionPoint nodes.
				string type = node.ExternalConnectionType;	

				// This information is only used on external connection points basically.
				if( node.NodeType != null && node.NodeType.Equals( "ExternalConnectionPoint" ) )
				{
					// A missing or "Unspecified" connection type is drawn as Diamond.
					if( type == null || StringUtils.EqualsIgnoreCase(type, "Unspecified" ) )
					{
						type = "Diamond";
					}

					element.AddAttribute( "ExternalConnectionType", type );

					// Save the connection point in the environment.
					environment.AddAttachmentPoint( fragmentId, element );

					// Diamond and Star points take the character set of the label font, or
					// iso-8859-1 when the root has no label font; only Diamond points also get the
					// label font name.
					if( type != null && StringUtils.EqualsIgnoreCase(type, "Diamond") || StringUtils.EqualsIgnoreCase(type, "Star") )
					{
						font fontToBeUsed = labelFontIndex != null ? fonts[ labelFontIndex ] : null;
						element.AddAttribute("CharSet", fontToBeUsed != null ? fontToBeUsed.charset : DEFAULT_STRING_CHAR_SET );
						if( StringUtils.EqualsIgnoreCase(type, "Diamond" ))
						{
							element.AddAttribute("Font", environment.LabelFont );
						}
					}

					// Star and Wavy points count as floating plugs and are recorded in the
					// environment by node id.
					bool isFloatingPlug = 
						(
							type != null && StringUtils.EqualsIgnoreCase( type, "Star" ) || 
							StringUtils.EqualsIgnoreCase( type, "Wavy" )
						);


					if( isFloatingPlug )
					{
						environment.AddFloatingAttachmentPoint( node.id );
					}


				}

 				// The node element is added after its label and tags, so it comes last in the
 				// returned list.
 				result.Add( element );
			}
			return result;
		}
		/// <summary>
		/// An fgRGBA string takes priority over the color index. A missing or unknown index reaches
		/// ParseColorFromTable as null, which yields the environment's foreground color.
		/// </summary>
		private ParsedElement ParseColor(string hexRGBAColor, string color){
			ParsedElement result = null;
			if(hexRGBAColor != null){
				result = ParseHexadecimalRgbColor(hexRGBAColor);
			}else{
				color elementColor = null;
				if(color != null && colors.ContainsKey(color))
					elementColor = colors[color];
				result = ParseColorFromTable(elementColor);

			}
			return result;
		}

		/**
		 * Create color element given hexadecimal RGB color.
		 * @param hexRGBColor color given in RGBA notation.
		 * @return color element.
		 */
		private ParsedElement ParseHexadecimalRgbColor(string hexRGBColor){

			// Expects "0x" followed by eight hex digits in alpha, blue, green, red order. For
			// example "0xff0080c0" gives Alpha 255, Blue 0, Green 128 and Red 192. A shorter
			// string makes Substring throw.
			ParsedElement resultant = new ParsedElement();

			resultant.Id = "Color";
			resultant.Name = "Color";

			string red = int.Parse(hexRGBColor.Substring(8,2), System.Globalization.NumberStyles.HexNumber).ToString();
			string green = int.Parse( hexRGBColor.Substring(6,2), System.Globalization.NumberStyles.HexNumber).ToString();
			string blue = int.Parse(hexRGBColor.Substring(4,2), System.Globalization.NumberStyles.HexNumber).ToString();
			string alpha = int.Parse(hexRGBColor.Substring(2,2), System.Globalization.NumberStyles.HexNumber).ToString();

			resultant.AddAttribute( "Red", red );
			resultant.AddAttribute( "Green", green );
			resultant.AddAttribute( "Blue", blue );
			resultant.AddAttribute( "Alpha", alpha );
			return resultant;
		}

        /// <summary>
        /// Color definition using indexed color table
        /// </summary>
        /// <param name="colorNode">Color definition</param>
        /// <returns>ParsedColor element</returns>
		private ParsedElement ParseColorFromTable(translator.cdxml.dom.color colorNode)
		{
			// Table colors hold r, g and b as fractions. Each is multiplied by 255 and truncated,
			// so 0.5 gives 127 and 1 gives 255. Alpha is always "1" here, unlike the 0 to 255
			// alpha of the hex path.
			ParsedElement resultant = new ParsedElement();

			resultant.Id = "Color";
			resultant.Name = "Color";

			if( colorNode == null )
			{
				// With no table entry, the result is whatever environment.ForegroundColor holds,
				// not the Color element built above, so its Id and Name come from that element.
				resultant = environment.ForegroundColor;
			}
			else
			{
				resultant.AddAttribute( "Red", ((int) (double.Parse( colorNode.r ) * 255)).ToString() );
				resultant.AddAttribute( "Green", ((int) (double.Parse( colorNode.g ) * 255)).ToString() );
				resultant.AddAttribute( "Blue", ((int) (double.Parse( colorNode.b ) * 255)).ToString() );
                resultant.AddAttribute("Alpha", Convert.ToString(1));
			}

			return resultant;
		}

		/// <summary>
		/// Parses fragment.
		/// </summary>
		/// <param name="fragmentNode">The fragment node.</param>
		/// <param name="currentPage">The current page.</param>
		private void ParseFragment( fragment fragmentNode, ParsedPage currentPage)
		{
			// Walks a fragment's children in document order and writes straight into currentPage.
			// Texts and bond tags are inserted ahead of the existing page elements; node elements,
			// bonds, curves, graphics and fragment-level tags are appended.
			List<ParsedElement> bonds = new List<ParsedElement>();

			// Iterate through nodes
			foreach( object o in fragmentNode.Items )
			{
				// If Node...
				if(o is n) 
				{	
                    // The fragment id lets ParseNode register external connection points under the
                    // fragment they belong to.
                    List<ParsedElement> parsedElements = ParseNode((n)o, currentPage, fragmentNode.id);
					
					// add all parsed elements
					foreach(ParsedElement pe in parsedElements)
					{
						// insert text at beginning
						if(StringUtils.EqualsIgnoreCase( pe.Name, "T" ) )
						{
							// Text labels go to the front of the page list, and the other node
							// elements go to the end.
							currentPage.InsertElement( SetPageProperties( pe ) );
						} else {
                            currentPage.AddElement( SetPageProperties( pe ) );
						}
					}

				}
				// If bond...
				else if( o is b ) 
				{	
					b bondNode = (b) o;

					// A bond without its own Z is placed one above the page's ZOrder.
					ParsedElement bond = ParseBond(bondNode, currentPage.ZOrder);

					currentPage.AddElement( SetPageProperties( bond ) );

					// parse childbonds of bond
					if(bondNode.Items != null)
					{
						foreach(object childBond in bondNode.Items)
						{
							if(childBond is objecttag)
							{
								// Tags on a bond are owned by the bond element and are placed at
								// the front of the page list.
								List<ParsedElement> properties = ParseObjectTag((objecttag)childBond, bond);
								foreach(ParsedElement prop in properties)
								{
									currentPage.InsertElement( SetPageProperties( prop ) );
								}
							}
						}
					}
				} 
				// If curve
				else if( o is curve) 
				{
					currentPage.AddElement( SetPageProperties( ParseCurve((curve) o) ) );
				}
				// If graphic...
				else if( o is graphic)
				{
					try
					{
						// Unsupported graphic types make ParseGraphic throw
						// ElementNotSupportedException, and such graphics are dropped here without
						// output.
						currentPage.AddElement( SetPageProperties( ParseGraphic((graphic) o, currentPage)) );
					}
					catch(ElementNotSupportedException e)
					{
						
					}
				}
				else if ( o is objecttag )
				{
					// Fragment-level tags have no owner element.
					List<ParsedElement> properties = ParseObjectTag((objecttag)o, null);
					foreach(ParsedElement prop in properties)
					{
						currentPage.AddElement( SetPageProperties( prop ) );
					}

				}
				else if( o is t) 
				{
					
					foreach(ParsedElement textParsed in ParseText((t) o, null))
					{
						currentPage.InsertElement( SetPageProperties( textParsed ) );
					}
				}
			}
            //Sets the ZOrder of the bond above the topmost bond joined at its nodes
            foreach (ParsedElement bond in bonds) {
                List<ParsedElement> joinedBonds = environment.GetJoinedBonds( bond.Id ); //this finds all other bonds involved in the node
                // The bond is raised one above the highest joined bond only when that bond is
                // higher. For example, a bond at 2 joined to bonds at 3 and 4 becomes 5, while a
                // bond at 6 stays at 6.
                int nodeZOrder = bond.ZOrder;
                int highestZOrder = nodeZOrder;
                foreach (ParsedElement joinedBond in joinedBonds) {
                    int tempZOrder = joinedBond.ZOrder;
                    if (tempZOrder > highestZOrder) {
                        highestZOrder = tempZOrder;
                    }
                }
                // a higher ZOrder will be on the top
                int topZOrder = highestZOrder + 1;
                if (highestZOrder > nodeZOrder) {
                    bond.ZOrder = topZOrder;
                }
            }
        }

		/// <summary>
		/// Parses group.
		/// </summary>
		/// <param name="groupNode">The group node.</param>
		/// <param name="currentPage">The current page.</param>
		private void ParseGroup( group groupNode, ParsedPage currentPage) 
		{
			// Groups are flattened: their children are written to the same page, and nested groups
			// recurse into this method.
			foreach( object o in groupNode.Items ) 
			{
				if( o is fragment )
				{
					ParseFragment((fragment) o, currentPage);
				} 
				else if( o is group ) 
				{
					ParseGroup((group) o, currentPage);
				}
				else if( o is curve) 
				{
					currentPage.AddElement( SetPageProperties( ParseCurve((curve) o) ) );
				}
				else if( o is graphic ) 
				{
					try 
					{
						graphic g = ( graphic ) o;
						// A graphic replaced by an arrow is not drawn here. It is stored under the
						// arrow's id so that ParseArrow(arrow) can read its ArrowType. Indexer
						// assignment lets a later graphic with the same SupersededBy replace an
						// earlier one.
						if( g.SupersededBy == null )
						{
							currentPage.AddElement( SetPageProperties( ParseGraphic( g, currentPage ) ) );
						}
						else
						{
							graphics[g.SupersededBy] = g;
						}
					}
					catch(ElementNotSupportedException e) 
					{
					}
				}
				else if( o is arrow ) 
				{
					// Group-level arrows use the arrow overload, which takes and removes any
					// stored graphic for that arrow.
					currentPage.AddElement( SetPageProperties( ParseArrow((arrow) o) ) );
				} 
				else if( o is t ) 
				{
					t textNode = ( t ) o;
					
					foreach(ParsedElement textParsed in ParseText(textNode, null))
					{
						currentPage.InsertElement( SetPageProperties( textParsed ) );
					}
				}
				else if (o is objecttag) 
				{					
					List<ParsedElement> properties = ParseObjectTag((objecttag)o, null);
					foreach(ParsedElement prop in properties)
					{
						currentPage.AddElement( SetPageProperties( prop ) );
					}
				}
				else if( o is altgroup ) 
				{
					// Alternative groups, spectra and plasmid maps return lists, and each element
					// of the list gets page properties before it is added.
					List<ParsedElement> altGroup =  ParseAlternativeGroup((altgroup)o, currentPage);
					foreach(ParsedElement prop in altGroup){
						currentPage.AddElement(SetPageProperties(prop));
					}
				}
				else if( o is spectrum )
				{
					List<ParsedElement> spectrum = ParseSpectrum((spectrum)o);
					foreach(ParsedElement prop in spectrum){
						currentPage.AddElement(SetPageProperties(prop));
					}
				}
				else if( o is plasmidmap )
				{
					List<ParsedElement> plasmidmap = ParsePlasmidmap((plasmidmap)o, currentPage);
					foreach(ParsedElement prop in plasmidmap){
						currentPage.AddElement(SetPageProperties(prop));
					}
				}
				else if ( o is rlogic )
				{
					currentPage.AddElement(SetPageProperties(ParseRLogic((rlogic)o)));

				} else if ( o is bioshape)
				{
					currentPage.AddElement(SetPageProperties(ParseBioShape((bioshape)o)));
				}
			}
		}

        /// <summary>
        /// Creates font table containing all fonts used
        /// </summary>
        /// <param name="rootNode">Document root node</param>
		private void CreateFontTable(CDXML rootNode) {
			// Fonts are keyed by their id. A duplicate id makes Dictionary.Add throw, which Parse
			// reports as an unsupported file format.
			fonttable table = rootNode.fonttable;

			if( table != null ) 
			{
				foreach(font f in table.font)
				{
					fonts.Add(f.id, f);
				}
			}
		}

		private void CreateColorTable(CDXML rootNode) {

			// Color table entries are keyed by position starting at 2, so a table of ten colors
			// uses keys "2" to "11". Entries "2" and "3" become the background and foreground, so
			// a table with fewer than two colors throws KeyNotFoundException.
			colortable table = rootNode.colortable;
			if( rootNode.colortable != null ) {
				// Add default background and foreground colors if name attribute is null
				for(int i=2; i<table.color.Length+2; i++) {
					colors.Add( i.ToString(), table.color[i-2] );
				}
				environment.BackgroundColor = ParseColorFromTable(colors[BACKGROUND_COLOR]);
				environment.ForegroundColor = ParseColorFromTable(colors[FOREGROUND_COLOR]);
			} else {
				// Without a color table, both colors come from the hex constants: every channel at
				// 255 for the background and every color channel at 0 for the foreground.
				environment.BackgroundColor = ParseHexadecimalRgbColor(RGBA_BACKGROUND_COLOR);
				environment.ForegroundColor = ParseHexadecimalRgbColor(RGBA_FOREGROUND_COLOR);
			}
		}

		/// <summary>
		/// Parses TLCPlate object.
		/// </summary>
		/// <param name="tlcPlateNode">The TLCPlate node.</param>
		/// <param name="currentPage">The current page.</param>
		/// <returns>A ParsedElement</returns>
		private ParsedElement ParseTLCPlate( tlcplate tlcPlateNode, ParsedPage currentPage )
		{
			// Builds one TLCPlate element with its lanes and spots as nested children. Spot tags
			// and spot images are also added to currentPage directly, so they appear both in the
			// plate tree and on the page.
			ParsedElement resultant = new ParsedElement();
			resultant.Id = tlcPlateNode.id;
			resultant.Environment = environment;
			resultant.Name = "TLCPlate";
			
			resultant.AddAttribute( "BottomLeft", tlcPlateNode.BottomLeft );
			resultant.AddAttribute( "BottomRight", tlcPlateNode.BottomRight );
			resultant.AddAttribute( "TopRight", tlcPlateNode.TopRight );
			resultant.AddAttribute( "TopLeft", tlcPlateNode.TopLeft );
			resultant.AddAttribute( "OriginFraction", tlcPlateNode.OriginFraction );
			resultant.AddAttribute( "SolventFrontFraction", tlcPlateNode.SolventFrontFraction );

			if( tlcPlateNode.color != null)
			{
				resultant.AddAttribute( "Color", tlcPlateNode.color );
			}			
			// Z is required here; int.Parse throws when it is missing.
			resultant.ZOrder = int.Parse(tlcPlateNode.Z);

			resultant.AddAttribute( "BoundingBox", tlcPlateNode.BoundingBox );

			resultant.AddElement(ParseColor(tlcPlateNode.fgRGBA, tlcPlateNode.color));
			
			if( tlcPlateNode.ShowBorders != null ) resultant.AddAttribute( "ShowBorders", tlcPlateNode.ShowBorders );
			if( tlcPlateNode.ShowOrigin != null ) resultant.AddAttribute( "ShowOrigin", tlcPlateNode.ShowOrigin );
			if( tlcPlateNode.ShowSideTicks != null ) resultant.AddAttribute( "ShowSideTicks", tlcPlateNode.ShowSideTicks );
			if( tlcPlateNode.ShowSolventFront != null ) resultant.AddAttribute( "ShowSolventFront", tlcPlateNode.ShowSolventFront );
			if( tlcPlateNode.Transparent != null ) resultant.AddAttribute( "Transparent", tlcPlateNode.Transparent );

			// Line width, bold width and hash spacing fall back to the environment values set in
			// BuildStructure.
			if( tlcPlateNode.LineWidth != null)
			{
				resultant.AddAttribute("LineWidth", tlcPlateNode.LineWidth );
			} else {
				resultant.AddAttribute("LineWidth", environment.LineWidth.ToString());	
			}

			if( tlcPlateNode.BoldWidth != null)
			{
				resultant.AddAttribute("BoldWidth", tlcPlateNode.BoldWidth );
			} else {
				resultant.AddAttribute("BoldWidth", environment.BoldWidth.ToString());	
			}

			if( tlcPlateNode.HashSpacing != null)
			{
				resultant.AddAttribute("HashSpacing", tlcPlateNode.HashSpacing );
			} else {
				resultant.AddAttribute("HashSpacing", environment.HashSpacing.ToString());					
			}


            // Lanes are numbered 0, 1, 2, ... in document order, and the number is stored as
            // TlcSpotOrder.
            int tlcLaneOrder = 0;

            foreach (object o in tlcPlateNode.Items) {
                if (o is tlclane) {
                    tlclane tlcLaneNode = (tlclane)o;
                    ParsedElement tlcLane = new ParsedElement();
                    tlcLane.Id = tlcLaneNode.id;
                    tlcLane.Name = "TLCLane";
                    tlcLane.AddAttribute("TlcSpotOrder", tlcLaneOrder.ToString());
                    tlcLaneOrder ++;
                    foreach (object oSpot in tlcLaneNode.Items) {
                        if (oSpot is tlcspot) {
                            tlcspot tlcSpotNode = (tlcspot)oSpot;
                            ParsedElement tlcSpot = new ParsedElement();
                            tlcSpot.Id = tlcSpotNode.id;
                            tlcSpot.Name = "TLCSpot";
                            if ( tlcSpotNode.CurveType != null ) tlcSpot.AddAttribute("CurveType", tlcSpotNode.CurveType);
                            tlcSpot.AddAttribute("Rf", tlcSpotNode.Rf);
                            tlcSpot.AddAttribute("Height", tlcSpotNode.Height);
                            tlcSpot.AddAttribute("Width", tlcSpotNode.Width);
                            tlcSpot.AddAttribute("Tail", tlcSpotNode.Tail);

                            tlcSpot.AddElement(ParseColor(tlcSpotNode.fgRGBA, tlcSpotNode.color));

                            if (tlcSpotNode.Items != null) {
                                foreach (object prop in tlcSpotNode.Items) {
                                    if (prop is objecttag) {
                                        // Tags on a spot are used only when ShowRf is "yes" in any
                                        // case. Their ids get the spot id as a prefix, so spot
                                        // "12" and tag "ObjectTag3" give "12ObjectTag3".
                                        if (tlcSpotNode.ShowRf != null && StringUtils.EqualsIgnoreCase(tlcSpotNode.ShowRf, "yes")) {
                                            foreach (ParsedElement elem in ParseObjectTag((objecttag)prop, resultant)) {
                                                elem.Id = tlcSpotNode.id + elem.Id;
                                                tlcSpot.AddElement(elem);
                                                currentPage.AddElement(SetPageProperties(elem));
                                            }
                                        }
                                    }
                                    // An image in a spot turns the spot's Name into "Image" and is
                                    // built as a bound object. The image is added to the page
                                    // without SetPageProperties, so it gets no offset attributes.
                                    if (prop is embeddedobject)
                                    {
                                        string id = tlcPlateNode.id + "_" + tlcLaneNode.id + "_" + tlcSpotNode.id;//to make them be unique globaly
                                        ParsedElement image = ParseEmbeddedObject((embeddedobject)prop, id, true);
                                        tlcSpot.Name = "Image";
                                        tlcSpot.AddElement(image);
                                        currentPage.AddElement(image);//adds it to page being parsed as element/child of page
                                    }

                                }
                            }
                            tlcLane.AddElement(tlcSpot);

                        }
                    }
                    resultant.AddElement(tlcLane);

                }
            }

            return resultant;
		}

        /// <summary>
        /// make the File name underscored, without blanks.
        /// </summary>
        /// <returns></returns>
        private string UnderscoreFileName() {
            // Drops the last extension and joins the space-separated parts with underscores; for
            // example "my rxn v2.cdxml" gives "my_rxn_v2". Two spaces in a row give two
            // underscores, and a null file name gives an empty string.
            StringBuilder underscoredFile = new StringBuilder();
            string fileNameBase;
            if (environment.FileName == null) {
                return underscoredFile.ToString();
            }
            if (environment.FileName.Contains(".")) {
                fileNameBase = environment.FileName.Substring(0, environment.FileName.LastIndexOf("."));
            } else {
                fileNameBase = environment.FileName;
            }
            string[] fileNameParts = fileNameBase.Split(' ');
            underscoredFile.Append(fileNameParts[0]);
            for (int i = 1; i < fileNameParts.Length; i++) {
                underscoredFile.Append("_");
                underscoredFile.Append(fileNameParts[i]);
            }

            return underscoredFile.ToString();
        }

        /// <summary>
        /// Parses the embedded object.
        /// </summary>
        /// <param name="embeddedObject">The embedded object.</param>
        /// <param name="id">The id.</param>
        /// <returns>ParsedElement</returns>
		private ParsedElement ParseEmbeddedObject(embeddedobject embeddedObject, string id, bool bound)
		{
            // Bound objects, such as TLC spot images, are ParsedBoundObject instances. Environment
            // is assigned only in the unbound branch.
            ParsedElement resultant;
            if (bound) {
                resultant = new ParsedBoundObject();
            } else {
                resultant = new ParsedElement();
			resultant.Environment = environment;
            }
			resultant.Name = "EmbeddedObject";
			resultant.Id = id;
            // Image names take the form underscored file name, underscore, id and extension, such
            // as "my_rxn_v2_17.png". With no document name the name starts with "_".
            string fileNameRoot = UnderscoreFileName();

            fileNameRoot = fileNameRoot + "_" + id;

			if( embeddedObject.BoundingBox != null )
				resultant.AddAttribute("BoundingBox", embeddedObject.BoundingBox );

			if( embeddedObject.Z != null)
				resultant.ZOrder = int.Parse(embeddedObject.Z);

			if( embeddedObject.RotationAngle != null )
				resultant.AddAttribute( "RotationAngle", embeddedObject.RotationAngle );

			string imageBytes = null;
			string fileName = null;

			// Only the first format present is used, checked in the order JPEG, GIF, PNG, TIFF,
			// BMP, WMF, compressed EMF; any other format on the same object is ignored.
			if(embeddedObject.JPEG != null) 
			{
                fileName = fileNameRoot + ".jpg";
				imageBytes = embeddedObject.JPEG;
			} 
			else if(embeddedObject.GIF != null) 
			{
               fileName = fileNameRoot + ".gif";
				imageBytes = embeddedObject.GIF;
			} 
			else if(embeddedObject.PNG != null) 
			{
               fileName = fileNameRoot + ".png";
				imageBytes = embeddedObject.PNG;
			} 
			else if(embeddedObject.TIFF != null) 
			{
               fileName = fileNameRoot + ".tif";
				imageBytes = embeddedObject.TIFF;
			} 
			else if(embeddedObject.BMP != null) 
			{
               fileName = fileNameRoot + ".bmp";
				imageBytes = embeddedObject.BMP;
			} 
			else if(embeddedObject.WindowsMetafile != null) 
			{
               fileName = fileNameRoot + ".wmf";
				imageBytes = embeddedObject.WindowsMetafile;
			} 
			else if(embeddedObject.CompressedEnhancedMetafile != null) 
			{
			   fileName = fileNameRoot + ".emz";
				imageBytes = embeddedObject.CompressedEnhancedMetafile;
			}

			if(fileName != null) 
			{
				resultant.AddAttribute( "ImageName", fileName );
			}
			// ImageBytes holds the image text exactly as read. It is null when none of the formats
			// is present, and in that case ImageName is absent too.
			resultant.AddAttribute("ImageBytes", imageBytes);

			return resultant;
		}


		/// <summary>
		/// Parses bond.
		/// </summary>
		/// <param name="bondNode">The bond node.</param>
		/// <returns>A ParsedElement</returns>
		private ParsedElement ParseBond(b bondNode, int parentZorder)
		{
			// add parsed bond
			ParsedElement resultant = new ParsedElement();
			resultant.Environment = environment;
			resultant.Id = bondNode.id;

			resultant.AddAttribute( "B", bondNode.B );
			resultant.AddAttribute( "E", bondNode.E );

			// Connectivity is compared by its ToString() text. Anything other than Bridged, Linear
			// or Staggered is stored as Unspecified.
			if ( bondNode.Connectivity.ToString().Equals( "Bridged" ) )
			{
				resultant.AddAttribute( "Connectivity", "Bridged" );
			} 
			else if ( bondNode.Connectivity.ToString().Equals( "Linear" ) )
			{
                resultant.AddAttribute("Connectivity", "Linear");
			} 
            else if ( bondNode.Connectivity.ToString().Equals( "Staggered" ) )
            {
                resultant.AddAttribute("Connectivity", "Staggered");
            }
			else
			{
				resultant.AddAttribute( "Connectivity", "Unspecified" );
			}

			// The bond's own Z wins; otherwise it sits one above the parent order, so a page order
			// of 4 gives 5.
			if( bondNode.Z != null )
			{
				resultant.ZOrder = int.Parse( bondNode.Z );
			} 
			else 
			{
				resultant.ZOrder = parentZorder + 1;
			}

			// Crossing bonds are recalculated during processing.
			if( bondNode.CrossingBonds != null ) resultant.AddAttribute( "CrossingBonds", bondNode.CrossingBonds );
			// BeginAttach is kept only for bonds whose Connectivity is Unspecified, while
			// EndAttach is kept whenever present.
			if( bondNode.BeginAttach != null && bondNode.Connectivity.ToString().Equals("Unspecified")) resultant.AddAttribute( "BeginAttach", bondNode.BeginAttach );
			if( bondNode.EndAttach != null) resultant.AddAttribute( "EndAttach", bondNode.EndAttach );

			// Display and Display2 are likewise taken by their ToString() text.
			string representation = bondNode.Display.ToString();
			string representation2 = bondNode.Display2.ToString();

			resultant.AddAttribute( "Display", representation );
			if( representation2 != null )
				resultant.AddAttribute( "Display2", representation2 );

			// Following case distinction is necessary to
			// distinguish bond types internally

			if( representation == null || representation.Equals( "Bold" ) || representation.Equals( "WedgeBegin" ) || representation.Equals( "WedgeEnd" ) ) 
			{
				// Bold bonds and plain wedges are drawn as solid bonds, and a null Display lands
				// here too. Values not matched below reach the final else, which also gives
				// SolidBond.
				resultant.Name = "SolidBond";					
			} 
			else if( representation.Equals( "WedgedHashBegin" ) ) 
			{
				resultant.Name = "WedgedHashBeginBond";
			} 
			else if( representation.Equals( "WedgedHashEnd" ) ) 
			{
				resultant.Name = "WedgedHashEndBond";
			} 
			else if( representation.Equals( "Hash" ) ) 
			{
				resultant.Name = "HashBond";
			} 
			else if( representation.Equals( "HollowWedgeBegin" ) || representation.Equals( "HollowWedgeEnd" ) ) 
			{
				resultant.Name = "HollowWedgeBond";
			} 
			else if( representation.Equals( "Dash" ) ) 
			{
				resultant.Name = "DashBond";
			} 
			else if ( representation.Equals( "Wavy" ) ) 
			{
				// Wavy bonds with Order "2" get their own element name.
				if( bondNode.Order != null && bondNode.Order.Equals( "2" ) )
				{
					resultant.Name = "Wavy2Bond";
				} 
				else 
				{
					resultant.Name = "WavyBond";	
				}
			} 
			else 
			{
				
				resultant.Name = "SolidBond";					
			}
			
			// BondSpacing wins over BondSpacingAbs. With neither, the environment's bond spacing
			// is stored as text.
			if( bondNode.BondSpacing == null && bondNode.BondSpacingAbs == null ) 
			{
				resultant.AddAttribute( "BondSpacing", environment.BondSpacing.ToString() );
			} 
			else 
			{
				if(bondNode.BondSpacing != null) 
				{
					resultant.AddAttribute( "BondSpacing", bondNode.BondSpacing );
				} 
				else 
				{
					resultant.AddAttribute( "BondSpacing", bondNode.BondSpacingAbs );
				}
			}

			if( bondNode.HashSpacing == null ) 
			{
				resultant.AddAttribute( "HashSpacing", environment.HashSpacing.ToString() );
			}
			else
			{
				resultant.AddAttribute( "HashSpacing", bondNode.HashSpacing );
			}

			if( bondNode.LineWidth == null ) 
			{
				resultant.AddAttribute( "LineWidth", environment.LineWidth.ToString() );
			}
			else
			{			
				resultant.AddAttribute( "LineWidth", bondNode.LineWidth );
			}
			
			if( bondNode.BoldWidth == null ) 
			{
				resultant.AddAttribute( "BoldWidth", environment.BoldWidth.ToString() );
			}
			else
			{	
				resultant.AddAttribute( "BoldWidth", bondNode.BoldWidth );
			}

			if(bondNode.Order != null) 
			{
				resultant.AddAttribute( "Order", bondNode.Order );

				// A dative order overrides the name chosen from Display and also adds Display with
				// the value "Dative".
				if( bondNode.Order.Equals( "dative" ) )
				{
					resultant.Name = "DativeBond";	
					resultant.AddAttribute( "Display", "Dative" );
				}
			}
			else 
			{
				// A missing Order is stored as "1".
				resultant.AddAttribute( "Order", "1" );
			}

			if( bondNode.DoublePosition != null )
				resultant.AddAttribute( "DoublePosition", bondNode.DoublePosition );

			if( bondNode.MarginWidth != null )
				resultant.AddAttribute( "MarginWidth", bondNode.MarginWidth );

			// Colours of text and bonds
			resultant.AddElement(ParseColor(bondNode.fgRGBA, bondNode.color));

			// The bond is registered in the environment only after all its attributes and its
			// color are set.
			environment.AddParsedElement( resultant );

			return resultant;
		}

		/// <summary>
		/// Parses Rlogic.
		/// </summary>
		/// <param name="rLogicNode">The r logic node.</param>
		/// <returns></returns>
		private ParsedElement ParseRLogic( rlogic rLogicNode )
		{
			// RLogic is handled like a text: justification is fixed at "0", and the string runs
			// that ParseStringNode finds become its children, using the node's own Z as parent
			// order.
			ParsedElement result = new ParsedElement();

			result.Id = rLogicNode.id;
			result.Name = "RLogic";

			result.AddAttribute( "P", rLogicNode.p );
			result.AddAttribute( "BoundingBox", rLogicNode.BoundingBox );

			result.AddAttribute( "Justification", "0" );
            result.AddElement(ParseColor(rLogicNode.fgRGBA, rLogicNode.color));
            if (rLogicNode.Z != null) {
                result.ZOrder = int.Parse(rLogicNode.Z);
            }
			
            List<ParsedElement> attributes = ParseStringNode( rLogicNode, rLogicNode.Z );

			foreach( ParsedElement e in attributes )
			{
				result.AddElement(e);
			}

			result.Environment = environment;

			return result;
		}


		/// <summary>
		/// Parses the text.
		/// </summary>
		/// <param name="textNode">The text node.</param>
		/// <param name="parentZOrder">The z order of the parent.</param>
		private List<ParsedElement> ParseText(t textNode, String parentZOrder) {
			// Used where no node owns the text, so no LabelDisplay is copied.
			return ParseText(textNode, parentZOrder, null);
		}

        /// <summary>
        ///  Iterates through the text child nodes and extracts:
        ///  - style for given range
        ///  - fontIndex for given range
        ///  - color for given range
        ///  - texts <br/>
        ///  Unstyled texts are stored in styled texts text nodes.
        ///  Styled texts are stored in surface nodes
        /// </summary>
        /// <param name="textNode">The text node.</param>
        /// <param name="parentZOrder">The z order of the parent.</param>
        /// <param name="parentNode">The parent node.</param>
        /// <returns></returns>
		private List<ParsedElement> ParseText(t textNode, String parentZOrder, n parentNode)
		{
			// Returns the non-S elements from ParseStringNode first and the T element last; S runs
			// become children of the T element instead of list entries.
			List<ParsedElement> returnVector = new List<ParsedElement>();
			// For each text node, create a new element
			ParsedElement resultant = new ParsedElement();		
			// Each T element takes the next id from lastFontId (T0, T1, T2, ...), a counter shared
			// by every text in the document.
			resultant.Id = "T" + lastFontId;
			lastFontId++;
            resultant.Name = "T";
			resultant.AddAttribute( "P", textNode.p );
			resultant.AddAttribute( "BoundingBox", textNode.BoundingBox );

			
			// The text's own Z wins. Otherwise it sits one above its parent, so parent "7" gives
			// 8; with neither, ZOrder stays as constructed.
			if(textNode.Z != null) 
			{
				resultant.ZOrder = int.Parse(textNode.Z);
			} 
			else if(parentZOrder != null) 
			{
				int newZOrder = (int.Parse(parentZOrder))+1;
				resultant.ZOrder = newZOrder;
			}

			resultant.AddElement(ParseColor(textNode.fgRGBA, textNode.color));

			//set the bond Angle of Text 
			string rotationAngle = textNode.RotationAngle;
			if( rotationAngle != null )
			{
				 resultant.AddAttribute( "RotationAngle", rotationAngle );
			}

			// Some bond labels are hidden
			string visible = textNode.Visible;
			if(visible != null) 
			{
				resultant.AddAttribute( "Visible", visible );
			}

			// Justification of texts
			string justification = textNode.Justification;
			// Justification is added even when null.
			resultant.AddAttribute( "Justification", justification );
			
			if(textNode.LabelAlignment != null) 
			{
				resultant.AddAttribute("LabelAlignment", textNode.LabelAlignment );
			} 

			// LabelDisplay comes from the owning node, not from the text.
			if(parentNode != null && (parentNode.LabelDisplay != null)) 
			{
				resultant.AddAttribute("LabelDisplay", parentNode.LabelDisplay );
			}

			if(textNode.LineHeight != null) 
			{
				resultant.AddAttribute("LineHeight", textNode.LineHeight); 
			}
			
			if(textNode.CaptionLineHeight != null)
			{
				resultant.AddAttribute("CaptionLineHeight", textNode.CaptionLineHeight);
			} 

			// The child runs receive the parent's Z string, not the text's own Z.
			List<ParsedElement> resultantChilds = ParseStringNode(textNode, parentZOrder);
			
			// Extract texts with their properties from the s nodes
			foreach(ParsedElement ele in resultantChilds) 
			{
				if(ele.Name.Equals("S")) 
				{
					resultant.AddElement(ele);
				} 
				else 
				{
					returnVector.Add(ele);
				}

				
			}
			resultant.Environment = environment;
			// ProcessFormula runs only after the T element has its S children and Environment and
			// has been added to the list.
			returnVector.Add(resultant);

			// Process formula text container
			TextProcessor<CDXMLEnvironment>.ProcessFormula(resultant);

			return returnVector;
		}

		/// <summary>
		/// Create an array of offsets where each line starts.
		/// </summary>
		/// <param name="lineStarts">offset at beginning of text node.</param>
		/// <returns>array containing the offset for each line.</returns>
		private int[] CreateLineStarts(String lineStarts)
		{
			// Turns a space-separated list of offsets into integers; for example "0 14 31" gives
			// {0, 14, 31}. Null gives an empty array, and any part that is not an integer throws.
			if ( lineStarts != null ) 
			{
				string[] parts = lineStarts.Split(' ');
				int[] result = new int[parts.Length];
				for (int i = 0; i < parts.Length; i++)
					result[i] = int.Parse(parts[i]);

				return result;
			} 
			else 
			{
				return new int[0];
			}
		}

        private ParsedElement ParseCurve(curve curveNode)
        {
			// Returns null for a curve without CurvePoints; SetPageProperties passes that null on
			// to the caller's AddElement.
			ParsedElement resultant = new ParsedElement();
			resultant.Environment = environment;

			if( curveNode.CurvePoints != null )
			{
				resultant.Name = "Spline";
				resultant.AddAttribute( "CurvePoints", curveNode.CurvePoints );
				resultant.Id = curveNode.id;
				resultant.AddElement(ParseColor(curveNode.fgRGBA, curveNode.color));

				// Special property for arrow heads
				string val = null;
				// A missing ArrowheadType is stored as Solid.
				if( curveNode.ArrowheadType != null ) 
				{
					val = curveNode.ArrowheadType;
				} 
				else 
				{
					val = DEFAULT_ARROWHEAD_TYPE;
				}
				resultant.AddAttribute( "ArrowheadType", val );
			
				// Z is required for curves that have points.
				resultant.ZOrder = int.Parse(curveNode.Z);

				if( curveNode.LineType != null ) resultant.AddAttribute( "LineType", curveNode.LineType );
				if( curveNode.CurveType != null ) resultant.AddAttribute( "CurveType", curveNode.CurveType );

                // CurveType "1" sets Closed to "Yes", whatever the Closed attribute says.
                if (curveNode.CurveType != null && curveNode.CurveType.Equals("1")) {
                    resultant.AddAttribute("Closed", "Yes");
                } else if (curveNode.Closed != null) {
                    resultant.AddAttribute("Closed", curveNode.Closed);
                }

				if( curveNode.FillType != null ) resultant.AddAttribute( "FillType", curveNode.FillType );
				if( curveNode.FadePercent != null ) resultant.AddAttribute( "FadePercent", curveNode.FadePercent );
				if( curveNode.CurveSpacing != null ) resultant.AddAttribute( "CurveSpacing", curveNode.CurveSpacing );
                if ( curveNode.ArrowheadHead != null )
                {
                    resultant.AddAttribute( "ArrowheadHead", curveNode.ArrowheadHead );
                }

                if ( curveNode.ArrowheadTail != null )
                {
                    resultant.AddAttribute( "ArrowheadTail", curveNode.ArrowheadTail );
                }

                if (curveNode.HashSpacing != null) resultant.AddAttribute("HashSpacing", curveNode.HashSpacing);

				// Unlike bonds and arrows, curves get no environment fallback for line or bold
				// width.
				if(curveNode.LineWidth != null) 
				{
					resultant.AddAttribute( "LineWidth", curveNode.LineWidth );
				} 
				if(curveNode.BoldWidth != null) 
				{
					resultant.AddAttribute( "BoldWidth", curveNode.BoldWidth );
				} 
				return resultant;
			
			} else {
				return null;
			}


		}

        /// <summary>
        /// Names the element from GraphicType and its subtype, then adds the shared attributes and
        /// walks child tags and texts. Those children go straight to currentPage with the graphic
        /// id as prefix. A GraphicType not handled below throws ElementNotSupportedException, which
        /// each caller in this class catches and skips.
        /// </summary>
        private ParsedElement ParseGraphic(graphic graphicNode, ParsedPage currentPage)
        {
			// Element to be processed by translators
			ParsedElement resultant = new ParsedElement();
			resultant.Environment = environment;
			resultant.Id = graphicNode.id;

			if(graphicNode.GraphicType != null) 
			{
				if( StringUtils.EqualsIgnoreCase( graphicNode.GraphicType, "Rectangle" ) ) 
				{
					// RectangleType must be present; types starting with "RoundEdge" become
					// RoundedRectangle.
					if(graphicNode.RectangleType.StartsWith("RoundEdge")) 
					{
						resultant.Name = "RoundedRectangle";
					} 
					else 
					{
						resultant.Name = "Rectangle";
					}
					resultant.AddAttribute( "RectangleType", graphicNode.RectangleType );
				} 
				else if( StringUtils.EqualsIgnoreCase( graphicNode.GraphicType, "Oval" ) ) 
				{
					if(graphicNode.OvalType.StartsWith("Circle")) 
					{
						resultant.Name = "Circle";
					} 
					else 
					{
						resultant.Name = "Oval";
					}
					resultant.AddAttribute( "OvalType", graphicNode.OvalType );
				} 
				else if( StringUtils.EqualsIgnoreCase( graphicNode.GraphicType, "Bracket" ) ) 
				{
					resultant.Name = "Bracket";
				} 
				else if( StringUtils.EqualsIgnoreCase( graphicNode.GraphicType, "Symbol" ) ) 
				{
					// Symbol types fall into radical, charge and dagger families, and the rest
					// keep the general Symbol name.
					if(graphicNode.SymbolType.Equals("Electron") || graphicNode.SymbolType.Equals("LonePair") || graphicNode.SymbolType.Equals("RadicalAnion") || graphicNode.SymbolType.Equals("RadicalCation")) 
					{
						resultant.Name = "SymbolRadical";
					} 
					else if(graphicNode.SymbolType.Equals("Minus") || graphicNode.SymbolType.Equals("Plus") || graphicNode.SymbolType.Equals("CircleMinus") || graphicNode.SymbolType.Equals("CirclePlus")) 
					{
						resultant.Name = "SymbolCharge";
					} 
					else if(graphicNode.SymbolType.Equals("Dagger") || graphicNode.SymbolType.Equals("DoubleDagger")) 
					{
						resultant.Name = "SymbolDagger";
					} 
					else 
					{
						resultant.Name = "Symbol";
					}
				} 
 				else if( StringUtils.EqualsIgnoreCase( graphicNode.GraphicType, "Arc" ) ||
					StringUtils.EqualsIgnoreCase( graphicNode.GraphicType, "Line" ) )
 				{
					// Arc and Line graphics are arrows. The element built so far is replaced by
					// ParseArrow's result, whose id ends in "Arrow", and the shared attributes
					// below are added to that element.
					resultant = ParseArrow( graphicNode );
				} 
				else if( StringUtils.EqualsIgnoreCase( graphicNode.GraphicType, "Orbital" ) )
				{	
					// An orbital with a non-empty OvalType is named like an oval graphic.
					// Otherwise the OrbitalType prefix picks the name, and an unknown prefix goes
					// to ParseOrbital, which replaces the element.
					if (graphicNode.OvalType != null && (graphicNode.OvalType.Length > 0)) 
					{
						if(graphicNode.OvalType.StartsWith("Circle")) 
						{
							resultant.Name = "Circle";
						} 
						else 
						{
							resultant.Name = "Oval";
						}
						resultant.AddAttribute( "OvalType", graphicNode.OvalType );
					} 
					else if(graphicNode.OvalType != null && StringUtils.EqualsIgnoreCase(graphicNode.OrbitalType, "Oval"))
					{
						resultant.Name = "Oval";
					}
					else
					{
						string type = graphicNode.OrbitalType;

						if(type.StartsWith("lobe")) 
						{
							resultant.Name = "lobe";
						} 
						else if(type.StartsWith("p"))
						{
							resultant.Name = "p";
						}
						else if(type.StartsWith("hybrid")) 
						{
							resultant.Name = "hybrid";
						} 
						else if(type.StartsWith("dz2")) 
						{
							resultant.Name = "dz2";
						} 
						else if(type.StartsWith("dxy")) 
						{
							resultant.Name = "dxy";
						} 
						else  
						{
							resultant = ParseOrbital( graphicNode );
						}
					}

					resultant.AddAttribute( "OrbitalType", graphicNode.OrbitalType );
				} 
				else 
				{
					throw new ElementNotSupportedException( graphicNode.GraphicType );
				}
				
			}

			// These attributes go on whichever element the branch above produced. A null
			// GraphicType skips naming entirely, and Z is required.
			resultant.AddAttribute( "GraphicType", graphicNode.GraphicType );
			resultant.AddAttribute( "BoundingBox", graphicNode.BoundingBox );
			resultant.ZOrder = int.Parse(graphicNode.Z);

			if( graphicNode.HashSpacing != null ) resultant.AddAttribute( "HashSpacing", graphicNode.HashSpacing );

			// color 
			resultant.AddElement(ParseColor(graphicNode.fgRGBA, graphicNode.color));
	
			if( graphicNode.MajorAxisEnd3D != null ) resultant.AddAttribute( "MajorAxisEnd3D", graphicNode.MajorAxisEnd3D );
			if( graphicNode.MinorAxisEnd3D != null ) resultant.AddAttribute( "MinorAxisEnd3D", graphicNode.MinorAxisEnd3D );
			if( graphicNode.Center3D != null ) resultant.AddAttribute( "Center3D", graphicNode.Center3D );

			// line widths
			if( graphicNode.BoldWidth != null) resultant.AddAttribute( "BoldWidth", graphicNode.BoldWidth );
			if( graphicNode.LineWidth != null) resultant.AddAttribute( "LineWidth", graphicNode.LineWidth );

			// gradient spacing
			if( graphicNode.FadePercent != null ) resultant.AddAttribute( "FadePercent", graphicNode.FadePercent );

			if( graphicNode.CornerRadius != null) resultant.AddAttribute( "CornerRadius", graphicNode.CornerRadius );
			if( graphicNode.ShadowSize != null) resultant.AddAttribute( "ShadowSize", graphicNode.ShadowSize );
			if( graphicNode.ArrowType != null) resultant.AddAttribute( "ArrowType", graphicNode.ArrowType );
			if( graphicNode.BracketType != null) resultant.AddAttribute( "BracketType", graphicNode.BracketType );
			if( graphicNode.LipSize != null) resultant.AddAttribute( "LipSize", graphicNode.LipSize );

			if( graphicNode.SymbolType != null) resultant.AddAttribute( "SymbolType", graphicNode.SymbolType );
			// wasText records whether any text child was found, so the generated label below is
			// added only to symbols with no text of their own.
			bool wasText = false;
			if(graphicNode.Items != null) 
			{
				foreach( object o in graphicNode.Items )
				{
					if(o is objecttag) 
					{
						List<ParsedElement> objectTag = ParseObjectTag((objecttag)o, resultant);
						if(objectTag != null)
						{
							foreach(ParsedElement element in objectTag)
							{
								// Kind of a hack until margins appear to be working differently ...
								element.Id = graphicNode.id + element.Id;
								currentPage.AddElement(SetPageProperties(element));
							}
						}

					} 
					 else if( o is t ) 
					{
						wasText = true;
						List<ParsedElement> textNode = ParseText((t) o, graphicNode.Z);
						// For symbols, the first element of the parsed text supplies
						// BoundingBoxText and P to the symbol.
						if(graphicNode.GraphicType.Equals("Symbol")) 
						{
							resultant.AddAttribute( "BoundingBoxText", textNode[0].GetAttribute( "BoundingBox" ) );
							resultant.AddAttribute( "P", textNode[0].GetAttribute( "P" ) );
						}

						if(textNode != null) 
						{
							foreach(ParsedElement element in textNode)
							{
								// Kind of a hack until margins appear to be working differently ...
								element.Id = graphicNode.id + element.Id;
								currentPage.AddElement(SetPageProperties(element));
							}
						}
					}
				}
            }
            // Relative, Absolute and Racemic symbols without text get a generated label.
            if (!wasText) {
                if (graphicNode.GraphicType.Equals( "Symbol" ) && (graphicNode.SymbolType.Equals( "Relative" ) || graphicNode.SymbolType.Equals( "Absolute" ) || graphicNode.SymbolType.Equals( "Racemic" ))) {
                    AddDefaultSymbolLabel( graphicNode, currentPage );                
                }
            }

			return resultant;
		}

        /// <summary>
        /// Builds a centered T element with one S run reading Rac, Abs or Rel in the caption font
        /// and size. It is anchored 3.275 below the top-left corner of the graphic's bounding box,
        /// so a box starting at "100 50" anchors it at (100, 53.275).
        /// </summary>
        private void AddDefaultSymbolLabel(graphic graphicNode, ParsedPage currentPage)
        {
            ParsedElement textNode = new ParsedElement();
            textNode.Name = "T";
            string[] dimensions = graphicNode.BoundingBox.Split( ' ' );
            Point topLeft = new Point( double.Parse( dimensions[ BOUNDINGBOX_LEFT ] ), double.Parse( dimensions[ BOUNDINGBOX_TOP ] ) );
            Point textAnchorPoint = new Point(topLeft.X,topLeft.Y+3.275);
            //deriving label's ID from symbol's ID, to pair them  up when repositioning symbol.
            textNode.Id = "T" + graphicNode.id;
            currentPage.AddElement(SetPageProperties(textNode));
            textNode.ZOrder = int.Parse( graphicNode.Z );
            textNode.AddAttribute( "P",  textAnchorPoint.X + " " + textAnchorPoint.Y);
            textNode.AddAttribute( "Visible", DEFAULT_TEXT_VISIBLE );                       
            textNode.AddAttribute( "Justification", "Center" );
            textNode.Environment = environment;
            ParsedElement textLabel = new ParsedElement();
            // The S run's id is "S" followed by the graphic id, matching the "T" id above.
            textLabel.Id = "S" + graphicNode.id;
            textLabel.Name = "S";
            if (graphicNode.SymbolType.Equals( "Racemic" )) {
                textLabel.Value = "Rac";
            } else if (graphicNode.SymbolType.Equals( "Absolute" )) {
                textLabel.Value = "Abs";
            } else if (graphicNode.SymbolType.Equals( "Relative" )) {
                textLabel.Value = "Rel";
            } 
            textLabel.ZOrder = int.Parse( graphicNode.Z );
                // Colours of text and bonds
                textLabel.AddElement(ParseColor(graphicNode.fgRGBA, graphicNode.color));

                textLabel.AddAttribute( "Size", environment.CaptionFontSize.ToString());
                textLabel.AddAttribute( "Face", "0" );
                textLabel.AddAttribute("Font", environment.CaptionFont );

                textLabel.Environment = environment;
                textNode.AddElement(textLabel);
                currentPage.AddElement(textNode);
            
            
        }

		private ParsedElement ParseOrbital( graphic orbitalNode )
		{
			// The id is the graphic id plus "Orbital". An OrbitalType starting with "s" gives
			// Circle and one starting with "oval" gives Oval; any other type leaves Name unset.
			ParsedElement orbital = new ParsedElement();
			orbital.Environment = environment;
			orbital.Id = orbitalNode.id + "Orbital";

			if(orbitalNode.OrbitalType.StartsWith("s")) 
			{
				orbital.Name = "Circle";
			} else if(orbitalNode.OrbitalType.StartsWith("oval")) {
				orbital.Name = "Oval";
			}

			orbital.AddAttribute( "OvalType", orbitalNode.OrbitalType );
			
			if( orbitalNode.BoundingBox != null )
			{
				// The first pair of bounding-box numbers becomes MajorAxisEnd3D and the second
				// pair becomes Center3D.
				string[] coords = orbitalNode.BoundingBox.Split(' ');	
				orbital.AddAttribute( "MajorAxisEnd3D", coords[0]+ " "+coords[1] );
				orbital.AddAttribute( "Center3D", coords[2]+ " "+coords[3] );
			}
			return orbital;
		}

		private ParsedElement ParseArrow( graphic arrowNode )
		{
			// Turns a Line or Arc graphic into an arrow element whose id is the graphic id plus
			// "Arrow".
			ParsedElement arrow = new ParsedElement();
			arrow.Environment = environment;
			arrow.Id = arrowNode.id + "Arrow";
			
			bool isShape = false;
			
			// With neither ArrowType nor HeadSize the line has no head, and isShape then flips the
			// sign of AngularSize further down.
			if(arrowNode.ArrowType == null && arrowNode.HeadSize == null) 
			{
				arrow.Name = "ArrowHeadless";
				isShape = true;
			} 
			else 
			{
				arrow.Name = "Arrow";
			}

			// color 
			arrow.AddElement(ParseColor(arrowNode.fgRGBA, arrowNode.color));

			// arrow head definition
			if(arrowNode.BoundingBox != null) {
				arrow.AddAttribute( "BoundingBox", arrowNode.BoundingBox );
			}
			if(arrowNode.Z != null) 
			{
				arrow.ZOrder = int.Parse(arrowNode.Z);
			}
			
			if(arrowNode.ArrowType != null) 
			{
				string arrowType = arrowNode.ArrowType;
				string h = null;
				string t = null;

				// A half head points left unless HeadSize is negative or AngularSize is positive,
				// so HeadSize -30 gives HalfRight. Both values are optional here and default to 0.
				if(arrowType.Equals("HalfHead")) 
				{
					h = "HalfLeft";

					double angle = 0.0;
					double size = 0.0;
					if (arrowNode.HeadSize != null)
					{
						size = double.Parse( arrowNode.HeadSize );
					}
					if (arrowNode.AngularSize != null)
					{
						angle = double.Parse( arrowNode.AngularSize );
					}

					if (size < 0 || angle > 0)
					{
						h = "HalfRight";
					}
					
					arrowType = DEFAULT_ARROWHEAD_TYPE;
					
				} 
				else if(arrowType.Equals("FullHead")) 
				{
					arrowType = DEFAULT_ARROWHEAD_TYPE;
					h = "Full";
				} 
                else if(arrowType.Equals("Resonance")) 
				{
					// Resonance puts full heads on both ends.
					arrowType = DEFAULT_ARROWHEAD_TYPE;
					h = "Full";
					t = "Full";
				}
				else if(arrowType.Equals("Equilibrium")) {
					// Equilibrium uses half heads at both ends, flipped to the right side when
					// HeadSize is negative. HeadSize is required here, and the shaft spacing is
					// fixed at the default 300.
					h = "HalfLeft";
					t = "HalfLeft";
                    double size = double.Parse(arrowNode.HeadSize);
                    if (size < 0) {
                        h = "HalfRight";
                        t = "HalfRight";
                    }
					arrowType = DEFAULT_ARROWHEAD_TYPE;
                    arrow.AddAttribute("ArrowShaftSpacing", DEFAULT_GRAPHIC_ARROW_SHAFT_SPACING);
				} 
				else if(arrowType.Equals("Hollow")) 
				{
					// Hollow reuses HeadSize as the shaft spacing and renames the element;
					// RetroSynthetic also reuses it, with an Angle head type. Any other ArrowType
					// keeps its own text as head type and gets no head or tail.
					h = "Full";
                    arrow.AddAttribute("ArrowShaftSpacing", arrowNode.HeadSize);
					arrow.Name = "Hollow";
				}
				else if(arrowType.Equals("RetroSynthetic")) {
					h="Full";
					arrowType="Angle";
					arrow.AddAttribute("ArrowShaftSpacing", arrowNode.HeadSize);
                }

				if(h != null)
				{
					arrow.AddAttribute( "ArrowheadHead", h );
				}

				if(t != null)
				{
					arrow.AddAttribute( "ArrowheadTail", t );
				}
                
                // ArrowheadType holds the translated style, while ArrowType keeps the document's
                // value.
                arrow.AddAttribute( "ArrowheadType", arrowType);
				arrow.AddAttribute( "ArrowType", arrowNode.ArrowType );
                
			} 
			else 
			{
                // Without an ArrowType the head style is Solid and no head or tail end is set.
                arrow.AddAttribute( "ArrowheadType", DEFAULT_ARROWHEAD_TYPE );
			}

			if(arrowNode.LineType != null) 
			{
				arrow.AddAttribute( "LineType", arrowNode.LineType );
				// A Wavy line type overrides every name chosen above.
				if( StringUtils.EqualsIgnoreCase( arrowNode.LineType, "Wavy" ) )
				{
					arrow.Name = "Wavy";
				}
			}

			if(arrowNode.HeadSize != null) {
				// HeadSize is stored as its absolute value and scaled to the head width and center
				// size; HeadSize -40 gives 40, width 10 and center 35. A HeadSize that is not an
				// integer makes int.Parse throw.
				int hs = Math.Abs(int.Parse(arrowNode.HeadSize));

				arrow.AddAttribute( "HeadSize", hs.ToString() );

                arrow.AddAttribute("ArrowheadWidth", Convert.ToString(hs * ARROW_HEAD_WIDTH_PROPORTION));
                arrow.AddAttribute("ArrowheadCenterSize", Convert.ToString(hs * ARROW_HEAD_CENTER_SIZE_PROPORTION));
			}

			// BoundingBox is required here. Its first pair is the head point; its second pair is
			// the arc center when AngularSize is set, and the tail otherwise.
			string[] arrowCoordinates = arrowNode.BoundingBox.Split(' ');

			if(arrowNode.AngularSize != null) 
			{
				string angle = arrowNode.AngularSize;
				if(isShape) 
				{
					// Headless arcs store the negated angle, so 90 becomes -90.
					double temp = double.Parse(angle);
					angle = Convert.ToString(-temp);
				}
                arrow.AddAttribute("AngularSize", angle);

				arrow.AddAttribute( "Head3D", arrowCoordinates[0] + " " + arrowCoordinates[1] );
                arrow.AddAttribute("Center3D", arrowCoordinates[2] + " " + arrowCoordinates[3]);
			} 
			else 
			{
				arrow.AddAttribute( "Head3D", arrowCoordinates[0] + " " + arrowCoordinates[1] );
                arrow.AddAttribute("Tail3D", arrowCoordinates[2] + " " + arrowCoordinates[3]);

			}

			if(arrowNode.MajorAxisEnd3D != null) 
			{
                arrow.AddAttribute("MajorAxisEnd3D", arrowNode.MajorAxisEnd3D);
			}
	
			if(arrowNode.MinorAxisEnd3D != null) 
			{
                arrow.AddAttribute("MinorAxisEnd3D", arrowNode.MinorAxisEnd3D);
			}

			if(arrowNode.LineWidth != null) 
			{
				arrow.AddAttribute( "LineWidth", arrowNode.LineWidth );
			} 
			else 
			{
				arrow.AddAttribute( "LineWidth", environment.LineWidth.ToString() );
			}
			if(arrowNode.BoldWidth != null) 
			{
				arrow.AddAttribute( "BoldWidth", arrowNode.BoldWidth );
			} 
			else 
			{
				arrow.AddAttribute( "BoldWidth", environment.BoldWidth.ToString() );
			}
 
			return arrow;
		}

		/// <summary>
		/// Parses the arrow.
		/// </summary>
		/// <param name="arrowNode">The arrow node.</param>
		private ParsedElement ParseArrow( arrow arrowNode ) 
		{

			// Builds the element for an arrow node; it starts as ArrowHeadless and becomes Arrow
			// when a head or a tail is given.
			ParsedElement arrow = new ParsedElement();
			graphic graphicNode = null;

			// The graphic stored under this arrow's id, if any, is taken and removed, so
			// CheckUnparsedElements will not draw it as well.
			if( this.graphics.ContainsKey( arrowNode.id ) )
			{
				graphicNode = this.graphics[ arrowNode.id ];
			}

			this.graphics.Remove(arrowNode.id);

			arrow.Environment = environment;

			arrow.Id = arrowNode.id + "Arrow";
			arrow.Name = "ArrowHeadless";

			// color 
			arrow.AddElement(ParseColor(arrowNode.fgRGBA, arrowNode.color));

			// arrow head definition
			if(arrowNode.BoundingBox != null) {
				arrow.AddAttribute( "BoundingBox", arrowNode.BoundingBox );
			}
			if(arrowNode.Z != null) 
			{
				arrow.ZOrder = int.Parse(arrowNode.Z);
			}
			
			if(arrowNode.ArrowheadHead != null) 
			{
				arrow.AddAttribute( "ArrowheadHead", arrowNode.ArrowheadHead );
				arrow.Name = "Arrow";
			}

			if(arrowNode.HashSpacing != null) 
			{
				arrow.AddAttribute( "HashSpacing", arrowNode.HashSpacing );
			} 
			else 
			{
				arrow.AddAttribute( "HashSpacing", environment.HashSpacing.ToString() );
			}

			if( arrowNode.FillType != null) 
			{
				arrow.AddAttribute( "FillType", arrowNode.FillType );
			}

			if(arrowNode.ArrowheadTail != null) {
				arrow.AddAttribute( "ArrowheadTail", arrowNode.ArrowheadTail );
				arrow.Name = "Arrow";
			}
			
			if(arrowNode.ArrowheadType != null) 
			{
				arrow.AddAttribute( "ArrowheadType", arrowNode.ArrowheadType );
			}

			// The stored graphic's ArrowType decides two cases. An Equilibrium graphic blocks the
			// Hollow name. A graphic with any other ArrowType except Hollow also blocks it, unless
			// the arrow has ArrowShaftSpacing.
			bool isEquilibrium = false;
			bool isHollow = false;

			if(graphicNode != null && graphicNode.ArrowType != null && graphicNode.ArrowType.Equals( "Equilibrium" ) ) 
			{
                isEquilibrium = true;
			}
			
			if( arrowNode.ArrowheadType != null && arrowNode.ArrowheadType.Equals( "Hollow" ) )
			{
				isHollow = true;
			}

			if( isHollow && !isEquilibrium)
			{
				if(graphicNode == null || !( graphicNode.ArrowType != null && !StringUtils.EqualsIgnoreCase( graphicNode.ArrowType, "Hollow" ) && arrowNode.ArrowShaftSpacing == null ) )
				{
					arrow.Name = "Hollow";
				}
			}

			if(arrowNode.LineType != null) 
			{
				arrow.AddAttribute( "LineType", arrowNode.LineType );
				if( StringUtils.EqualsIgnoreCase( arrowNode.LineType, "Wavy" ) )
				{
					// Wavy is assigned after Arrow and Hollow, so it wins over both.
					arrow.Name = "Wavy";
				}
			}

			if(arrowNode.HeadSize != null) {
				arrow.AddAttribute( "HeadSize", arrowNode.HeadSize );
			}

			if(arrowNode.ArrowheadCenterSize != null) {
				arrow.AddAttribute( "ArrowheadCenterSize", arrowNode.ArrowheadCenterSize );
			}
			if(arrowNode.ArrowheadWidth != null) {
				arrow.AddAttribute( "ArrowheadWidth", arrowNode.ArrowheadWidth );
			}

			if(arrowNode.Head3D != null) 
			{
				arrow.AddAttribute( "Head3D", arrowNode.Head3D );
			}
			if(arrowNode.Tail3D != null) 
			{
				arrow.AddAttribute( "Tail3D", arrowNode.Tail3D );
			}
			if(arrowNode.Center3D != null) 
			{
				arrow.AddAttribute( "Center3D", arrowNode.Center3D );
			}
			if(arrowNode.MajorAxisEnd3D != null) 
			{
				arrow.AddAttribute( "MajorAxisEnd3D", arrowNode.MajorAxisEnd3D );
			}
			if(arrowNode.MinorAxisEnd3D != null) 
			{
				arrow.AddAttribute( "MinorAxisEnd3D", arrowNode.MinorAxisEnd3D );
			}

			if(arrowNode.LineWidth != null) 
			{
				arrow.AddAttribute( "LineWidth", arrowNode.LineWidth );
			} 
			else 
			{
				arrow.AddAttribute( "LineWidth", environment.LineWidth.ToString() );
			}
			if(arrowNode.BoldWidth != null) 
			{
				arrow.AddAttribute( "BoldWidth", arrowNode.BoldWidth );
			} 
			else 
			{
				arrow.AddAttribute( "BoldWidth", environment.BoldWidth.ToString() );
			}
			if(arrowNode.AngularSize != null) 
			{
				arrow.AddAttribute( "AngularSize", arrowNode.AngularSize );
			}
			
			if(arrowNode.ArrowShaftSpacing != null) 
			{
				arrow.AddAttribute( "ArrowShaftSpacing", arrowNode.ArrowShaftSpacing );
			}

			if(arrowNode.ArrowEquilibriumRatio != null) 
			{
				arrow.AddAttribute( "ArrowEquilibriumRatio", arrowNode.ArrowEquilibriumRatio );
			}

			if(arrowNode.NoGo != null) 
			{
				arrow.AddAttribute( "NoGo", arrowNode.NoGo );
			}

			if(arrowNode.Dipole != null) 
			{
				arrow.AddAttribute( "Dipole", arrowNode.Dipole );
			}

			if(arrowNode.FadePercent != null) 
			{
				arrow.AddAttribute( "FadePercent", arrowNode.FadePercent );
			} 

			// ArrowType is copied only from the stored graphic.
			if(graphicNode != null && graphicNode.ArrowType != null)
			{
				arrow.AddAttribute( "ArrowType", graphicNode.ArrowType );
			}

			return arrow;
		}


		private ParsedElement ParseTable( table table, ParsedPage currentPage )
		{
			// Each page inside the table is parsed into its own ParsedPage and added as an element
			// of the current page, and a matching TablePage entry goes into the table element.
			ParsedElement resultant = new ParsedElement();

			resultant.Environment = environment;
			resultant.Id = table.id;
			resultant.Name = "Table";

			int zOrderForPageOnTable = 0;

			resultant.AddElement(ParseColor(table.fgRGBA, table.color));
			
			if( table.BoldWidth != null ) 
			{
				resultant.AddAttribute( "BoldWidth", table.BoldWidth ); 
			}

			if( table.LineWidth != null ) 
			{
				resultant.AddAttribute( "LineWidth", table.LineWidth );
			}

			// The table's Z is added to the shared zOrder while its pages are parsed, so
			// SetPageProperties shifts everything inside them; the old value is restored after the
			// loop. With an outer zOrder of 0 and table Z 5, an element with Z 2 in a table page
			// ends at 7.
			if( table.Z != null ) 
			{
				resultant.ZOrder = int.Parse(table.Z);
				zOrderForPageOnTable = resultant.ZOrder;
			}

			//atributing zOrder for eventual pages on the table
			int tableZOrder = zOrder;
			zOrder = zOrder +  zOrderForPageOnTable;

			if(table.Items != null) 
			{
				foreach(Object o in table.Items) 
				{
					if(o is page) 
					{
						page p = (page) o;
						ParsedElement tablePageInfo = new ParsedElement();
						tablePageInfo.Id = p.id;
						tablePageInfo.Name = "TablePage";
						// The two-argument ParsePage skips UpdatePageBoundingBox, so table pages
						// keep their own bounding boxes.
						ParsedPage tempPage = ParsePage(p, tablePageInfo);
						// A table page sits above the raised order; with zOrder 5 and a page
						// ZOrder of 0 it becomes 6.
						tempPage.ZOrder = zOrder + tempPage.ZOrder + 1;
						//page is added to the page which the table belongs to
						currentPage.AddElement(tempPage);
						//page info (number of page) is added to the Table ParsedElement
						resultant.AddElement(tablePageInfo);
                    } else if (o is objecttag) {
                        foreach (ParsedElement props in ParseObjectTag((objecttag)o, resultant)) {
                            currentPage.AddElement( SetPageProperties( props ) );
                        }
					}
				}
			}
			// returning zOrder for siblings
			zOrder = tableZOrder;
			return resultant;

		}

		private List<ParsedElement> ParsePlasmidmap( plasmidmap plasmidmapNode, ParsedPage currentPage )
		{
			// Returns the map element first, then in document order its texts, graphics, marker
			// texts and curves, and regions, all placed at the map's Z.
			List<ParsedElement> resultant = new List<ParsedElement>();

			ParsedElement plsM = new ParsedElement();
			plsM.Name = "Plasmidmap";
			plsM.Environment = environment;
			plsM.Id = plasmidmapNode.id;
			plsM.AddElement(ParseColor(plasmidmapNode.fgRGBA, plasmidmapNode.color));
			plsM.ZOrder = int.Parse(plasmidmapNode.Z);

			if( plasmidmapNode.BoundingBox != null )
				plsM.AddAttribute( "BoundingBox", plasmidmapNode.BoundingBox );
			plsM.AddAttribute( "p", plasmidmapNode.p );
			if( plasmidmapNode.LineWidth != null )
				plsM.AddAttribute( "LineWidth", plasmidmapNode.LineWidth );
			else
				plsM.AddAttribute("LineWidth", Convert.ToString(environment.LineWidth));
			if( plasmidmapNode.BoldWidth != null )
				plsM.AddAttribute( "BoldWidth", plasmidmapNode.BoldWidth );
			else
				plsM.AddAttribute( "BoldWidth", Convert.ToString(environment.BoldWidth));
			plsM.AddAttribute( "NumberBasePairs", plasmidmapNode.NumberBasePairs );
			plsM.AddAttribute( "RingRadius", plasmidmapNode.RingRadius );

			resultant.Add(plsM);

			foreach(Object o in plasmidmapNode.Items)
			{
				List<ParsedElement> tempResult;
				if(o is t)
				{
						// Texts whose Visible is exactly "no" are dropped.
						if(!((t)o).Visible.Equals(NOT_VISIBLE))
						{
						tempResult = ParseText((t)o, plasmidmapNode.Z);
						foreach(ParsedElement el in tempResult)
						{
							resultant.Add(el);
						}
						}
				}
				if(o is graphic)
				{
					graphic graphicNode = (graphic)o;
					// Graphics, marker curves and regions get fresh ids from GenericId, and the
					// map's Z is written into the DOM node before parsing.
					graphicNode.id = GenericId.Instance.GetId();
					graphicNode.Z = plasmidmapNode.Z;
					try
					{
						// ParseGraphic may also put the graphic's text and tag children on
						// currentPage directly.
						resultant.Add(ParseGraphic(graphicNode, currentPage));
					}
					catch(ElementNotSupportedException e)
					{
					}
				}
				if(o is plasmidmarker)
				{
					plasmidmarker pMrkr = (plasmidmarker)o;
					foreach(Object pObject in pMrkr.Items)
					{
						if(pObject is t)
						{
							t txt = (t)pObject;
							txt.Z = plasmidmapNode.Z;
							tempResult = ParseText(txt, plasmidmapNode.Z);
							foreach(ParsedElement el in tempResult)
							{
								resultant.Add(el);
							}
							
						}
						if(pObject is curve)//plasmid arrow starts as a curve
						{
							curve crv = (curve)pObject;
							crv.Z = plasmidmapNode.Z;
							crv.id = GenericId.Instance.GetId();
							resultant.Add(ParseCurve(crv));
						}
					}
				}
				if(o is plasmidregion)
				{
					plasmidregion plsRgn = (plasmidregion)o;
					plsRgn.id = GenericId.Instance.GetId();
					resultant.Add(ParsePlasmidRegion(plsRgn, plasmidmapNode.Z));
				}
			}

			return resultant;
		}

		private ParsedElement ParsePlasmidRegion(plasmidregion plasmidRegionNode, string zOrder)
		{
			// The region takes the caller's Z string and the environment's widths. Region bounds
			// and FillType are copied even when null.
			ParsedElement result = new ParsedElement();
			result.Name = "PlasmidRegion";
			result.Environment = environment;
			result.Id = plasmidRegionNode.id;
			result.ZOrder = int.Parse(zOrder);
			if(plasmidRegionNode.BoundingBox != null)
				result.AddAttribute( "BoundingBox", plasmidRegionNode.BoundingBox );
			result.AddElement(ParseColor(plasmidRegionNode.fgRGBA, plasmidRegionNode.color));
			result.AddAttribute( "LineWidth", Convert.ToString(environment.LineWidth));
			result.AddAttribute( "BoldWidth", Convert.ToString(environment.BoldWidth));
			result.AddAttribute( "RegionEnd", plasmidRegionNode.RegionEnd );
			result.AddAttribute( "RegionStart", plasmidRegionNode.RegionStart );
			result.AddAttribute( "RegionOffset", plasmidRegionNode.RegionOffset );
			result.AddAttribute( "FillType", plasmidRegionNode.FillType );
			
			if(plasmidRegionNode.LineType != null)
				result.AddAttribute( "LineType", plasmidRegionNode.LineType );
			if(plasmidRegionNode.HeadSize != null)
				result.AddAttribute( "HeadSize", plasmidRegionNode.HeadSize );
			if(plasmidRegionNode.ArrowheadCenterSize != null)
				result.AddAttribute( "ArrowheadCenterSize", plasmidRegionNode.ArrowheadCenterSize );
			if(plasmidRegionNode.ArrowheadWidth != null)
				result.AddAttribute( "ArrowheadWidth", plasmidRegionNode.ArrowheadWidth );
			if(plasmidRegionNode.Head3D != null)
				result.AddAttribute( "Head3D", plasmidRegionNode.Head3D );
			if(plasmidRegionNode.Tail3D != null)
				result.AddAttribute( "Tail3D", plasmidRegionNode.Tail3D );
			if(plasmidRegionNode.Center3D != null)
				result.AddAttribute( "Center3D", plasmidRegionNode.Center3D );
			if(plasmidRegionNode.MajorAxisEnd3D != null)
				result.AddAttribute( "MajorAxisEnd3D", plasmidRegionNode.MajorAxisEnd3D );
			if(plasmidRegionNode.MinorAxisEnd3D != null)
				result.AddAttribute( "MinorAxisEnd3D", plasmidRegionNode.MinorAxisEnd3D );
			if(plasmidRegionNode.FadePercent != null)
				result.AddAttribute( "FadePercent", plasmidRegionNode.FadePercent );
			if(plasmidRegionNode.ArrowShaftSpacing != null)
				result.AddAttribute( "ArrowShaftSpacing", plasmidRegionNode.ArrowShaftSpacing );
			if(plasmidRegionNode.AngularSize != null)
				result.AddAttribute( "AngularSize", plasmidRegionNode.AngularSize );
			if(plasmidRegionNode.ArrowheadHead != null)
				result.AddAttribute( "ArrowheadHead", plasmidRegionNode.ArrowheadHead );
			if(plasmidRegionNode.ArrowheadTail != null)
				result.AddAttribute( "ArrowheadTail", plasmidRegionNode.ArrowheadTail );
			return result;
		}

		/// <summary>
		/// Updates fixed bounding box of page if pages are continuous.
		/// </summary>
		/// <param name="page">The page.</param>
		private void UpdatePageBoundingBox( page page )
		{
			// Replaces the page's bounding box with a computed fixed size when it has none, or
			// when both its left and top are non-zero. A box whose left or top is 0 is kept.
			String[] coords = null;

			if(page.BoundingBox != null) 
			{ 
				coords = page.BoundingBox.Split(' ');
			}
			if (page.BoundingBox == null || (page.BoundingBox != null && double.Parse(coords[0]) != 0 && double.Parse(coords[1]) != 0))
			{
				// The size is 540 by 720 per sheet times the sheet counts, minus the overlap once
				// per extra sheet. Two sheets high, one wide and overlap 10 give "0 0 540 1430".
				// HeightPages and WidthPages are required.
				double bottom = DEFAULT_BOTTOM;
				double right = DEFAULT_RIGHT;
				double heightPages = double.Parse(page.HeightPages);
				double widthPages = double.Parse(page.WidthPages);
				bottom *= heightPages;
				right *= widthPages;

				if(page.PageOverlap != null)
				{
					double overLap = double.Parse(page.PageOverlap);
					bottom = bottom - ((heightPages - 1) * overLap);
					right = right - ((widthPages - 1) * overLap);
				}

				String newBounding = "0 0 " + right +" "+ bottom;
				page.BoundingBox = newBounding;
			}

		}

		private ParsedPage ParsePage( page page )
		{
			// The bounding box has to be updated for fixed page size only
			UpdatePageBoundingBox(page);
			return ParsePage(page, null);
		}
		
		private ParsedPage ParsePage( page page, ParsedElement superElement ) 
		{
            // these lines differentiate the results from a table and a regular page
            ParsedPage resultant = new ParsedPage(pageNumber++);
            resultant.Id = page.id;
			
			// The offsets in force on entry are saved so they can be restored when this page is
			// done; nested pages add to them.
			double localXOffset = double.Parse(xOffset);
			double localYOffset = double.Parse(yOffset);

			string origXOffset = xOffset;
			string origYOffset = yOffset;

			// Each edge is inset by half the document line width, replaced by half a border's
			// width on sides that have a border; line width 1 gives 0.5, and a top border of width
			// 4 gives 2.
			double left = environment.LineWidth / 2;
			double top = environment.LineWidth / 2;
			double right = environment.LineWidth / 2;
			double bottom = environment.LineWidth / 2;

			// Look for any element providing us with the boundaries of the page
			if( page.BoundingBox != null ) 
            {
				if( page.Items != null ) 
				{
					foreach(Object o in page.Items) 
					{
                        if (o is border)
                        {
                            border b = (border)o;
                            if (b.Side.Equals("left"))
                            {
                                left = double.Parse(b.LineWidth) / 2;
                            } else if (b.Side.Equals("top"))
                            {
                                top = double.Parse(b.LineWidth) / 2;
                            } else if (b.Side.Equals("bottom"))
                            {
                                bottom = double.Parse(b.LineWidth) / 2;
                            } else if (b.Side.Equals("right"))
                            {
                                right = double.Parse(b.LineWidth) / 2;
                            }
                        }
					}
				}
            


				string[] coords = page.BoundingBox.Split(' ');


				// Page edges are the bounding box shifted by the inherited offsets and pulled in
				// by the insets; box "0 0 540 720" with zero offsets and 0.5 insets gives 0.5,
				// 0.5, 539.5 and 719.5.
				resultant.X1 = double.Parse(coords[0]) + localXOffset + left;
				resultant.Y1 = double.Parse(coords[1]) + localYOffset + top;
				resultant.X2 = double.Parse(coords[2]) + localXOffset - right;
				resultant.Y2 = double.Parse(coords[3]) + localYOffset - bottom;

				// superElement gets offsets only when the page has a bounding box; for top-level
				// pages it is null.
				superElement = (ParsedElement) SetPageProperties( superElement );
			}

            // Info on where the current page is inside its parent.
            if (page.BoundsInParent != null)
            {
                string boundsInParent = page.BoundsInParent;

                string[] curBounds = boundsInParent.Split(' ');

                // Children are placed relative to the BoundsInParent corner: the shared offsets
                // become that corner plus the inherited offsets, so an inherited 100 and bounds
                // starting at 20 give 120.
                xOffset = Convert.ToString(double.Parse(curBounds[0]) + localXOffset);
                yOffset = Convert.ToString(double.Parse(curBounds[1]) + localYOffset);
                // the page's bounding box is in its own coordinates too: move it where its content goes
                resultant.X1 += double.Parse(curBounds[0]);
                resultant.X2 += double.Parse(curBounds[0]);
                resultant.Y1 += double.Parse(curBounds[1]);
                resultant.Y2 += double.Parse(curBounds[1]);

                if (superElement != null)
                {
                    superElement.AddAttribute("BoundsInParent", boundsInParent);
                }
            }

			// Go through nodes of the document and pick relevant ones...
			if( page.Items != null ) 
			{
				// Elements reach resultant either inside their Parse method or through newElement,
				// which is added once at the end of the iteration.
				foreach( Object o in page.Items ) 
				{
					ParsedElement newElement = null;
					if( o is border ) 
					{
						if( superElement != null )
						{
                            superElement.AddElement(ParseBorder((border)o));
						}
					} 
					// If Node... the normal case
					else if( o is fragment ) 
					{
						ParseFragment((fragment) o, resultant);
					} 
					else if( o is group ) 
					{	
						ParseGroup((group) o, resultant);
					}
					else if( o is tlcplate ) 
					{
						newElement = (ParsedElement) SetPageProperties(ParseTLCPlate( (tlcplate) o, resultant ));
					}
					else if( o is t ) 
					{
						List<ParsedElement> textNodes = ParseText((t) o, null);
						// newElement ends up holding the last element of the list, the T element,
						// and only that one is added to the page.
						foreach(ParsedElement e in textNodes)
						{
							newElement = (ParsedElement) SetPageProperties(e);
						}
					}
					else if( o is rlogic ) 
					{
						newElement = (ParsedElement) SetPageProperties(ParseRLogic( (rlogic) o ));
					}
					else if( o is table ) 
					{
						newElement = (ParsedElement) SetPageProperties(ParseTable((table)o, resultant));
					}
					else if( o is curve) 
					{
						newElement = (ParsedElement) SetPageProperties(ParseCurve((curve) o));
					}
					else if( o is arrow ) 
					{
						newElement = (ParsedElement) SetPageProperties(ParseArrow((arrow) o));
                        
					} 
				    else if( o is graphic ) 
					{
						
						graphic graphicObj = (graphic) o;

                        // A replaced graphic is stored under the arrow id. If no top-level arrow
                        // of this page has that id, SupersededBy is cleared so
                        // CheckUnparsedElements draws it as an ordinary graphic. Dictionary.Add
                        // throws on a second graphic with the same SupersededBy.
                        if (graphicObj.SupersededBy != null)
                        {
                            string id = graphicObj.SupersededBy;
                            graphics.Add(id, graphicObj);
                            if (!this.GraphicHasSupersededByArrow(graphicObj, page)) {
                                // Hack to remove references to a graphic object that has gone,
                                // as observed in a ChemDraw file where a "dative" arrow was used.
                                graphicObj.SupersededBy = null;
                            }
                        }
                        else
						{
							try 
							{
                                if (graphicObj.SupersededBy == null)
                                {
                                    ParsedElement graphicElement = ParseGraphic((graphic)o, resultant);
                                    resultant.AddElement(SetPageProperties(graphicElement));
                                }
							}
							catch(ElementNotSupportedException e) 
							{
							}
						}
					}
					else if(o is embeddedobject ) 
					{
						embeddedobject em = (embeddedobject) o;
                        // Page-level embedded objects are unbound and keep their own id.
                        resultant.AddElement(SetPageProperties(ParseEmbeddedObject(em, em.id, false)));
                    } else if (o is stoichiometrygrid) {
                        List<ParsedElement> grid = ParseStoichiometryGrid((stoichiometrygrid)o);
                        foreach (ParsedElement oneGridElement in grid) {
                            resultant.AddElement(SetPageProperties(oneGridElement));
                        }

					} else if (o is objecttag) {
						List<ParsedElement> returnVector = ParseObjectTag((objecttag)o, null);
						foreach(ParsedElement e in returnVector)
						{
						resultant.AddElement( SetPageProperties( e ) );
						}
						} else if (o is spectrum) {
						List<ParsedElement> returnMap = ParseSpectrum((spectrum)o);
						foreach(ParsedElement e in returnMap)
						{
						resultant.AddElement( SetPageProperties( e ) );
						}
						
						} else if (o is altgroup) {
                        List<ParsedElement> altGroup = ParseAlternativeGroup((altgroup)o, resultant);
                        foreach (ParsedElement prop in altGroup) {
                            resultant.AddElement(SetPageProperties(prop));
						}
	
                    } else if (o is constraint) {
                        List<ParsedElement> constraint = ParseConstraint((constraint)o);
                        foreach (ParsedElement prop in constraint) {
                            resultant.AddElement(SetPageProperties(prop));
						}
					
                    } else if (o is geometry) {
                        List<ParsedElement> constraint = ParseGeometric((geometry)o);
                        foreach (ParsedElement prop in constraint) {
                            resultant.AddElement(SetPageProperties(prop));
                        }
					
					} else if (o is bioshape) {
                        resultant.AddElement(SetPageProperties(ParseBioShape((bioshape)o)));
					} else if (o is plasmidmap) {
						List<ParsedElement> plasmidmap = ParsePlasmidmap((plasmidmap)o, resultant);
						foreach(ParsedElement prop in plasmidmap){
							resultant.AddElement(SetPageProperties(prop));
						}
					}


					// Add element to page structure (if not yet added)
					if( newElement != null ) 
					{
						resultant.AddElement( newElement );
					}
				}
			}
			
			// Runs after all items, so stored graphics that had no arrow on this page are still
			// drawn on it.
			CheckUnparsedElements( resultant );

			// Restores the offsets so sibling pages are not shifted by this page's BoundsInParent.
			xOffset = origXOffset;
			yOffset = origYOffset;

			return resultant;
		}

		public void CheckUnparsedElements(ParsedPage currentPage)
		{
			// The values are copied first so the loop reads a snapshot; entries still waiting for
			// an arrow keep SupersededBy and are skipped. The try surrounds the whole loop, so the
			// first unsupported graphic ends it and later graphics in the snapshot are not drawn.
			List<graphic> graphics = new List<graphic>(this.graphics.Values);
			try
			{
				foreach (graphic graphic in graphics)
				{
					if (graphic.SupersededBy == null)
					{
                        ParsedElement graphicElement = ParseGraphic(graphic, currentPage);
                        currentPage.AddElement(SetPageProperties(graphicElement));
					}
				}
			}
			catch ( ElementNotSupportedException e)
			{
				
			}
		}

		/// <summary>
		/// Checks whether the graphic is superseded by an arrow of the page.
		/// </summary>
		/// <param name="graphic">The graphic.</param>
		/// <param name="page">The page.</param>
		/// <returns>true, if it has a superseded by arrow</returns>
		private bool GraphicHasSupersededByArrow( graphic graphic, page page )
		{
			bool result = false;
			// Only top-level arrows of the page are checked. ParsePage calls this from inside its
			// loop over page.Items, so Items is non-null there.
			foreach (object o in page.Items)
			{
				if (o is arrow)
				{
					arrow arrow = (arrow) o;
					if (graphic.SupersededBy != null && graphic.SupersededBy.Equals( arrow.id ))
					{
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Modifies positions of all child elements according to the delivered offset.
		/// </summary>
		/// <param name="element">a <see cref="IParsedObject" /></param>
		private IParsedObject SetPageProperties(IParsedObject element)
		{
			// Adds the current offsets as attributes and adds the shared zOrder to the element's
			// own order, so ZOrder 3 inside a table with Z 5 becomes 8. Null passes through
			// unchanged, which covers the null that ParseCurve can return.
			if(element != null) 
			{
				element.AddAttribute("XOffset", xOffset);
				element.AddAttribute("YOffset", yOffset);
				element.ZOrder = element.ZOrder + zOrder;
				return element;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Modifies positions of all child elements according to the delivered offset.
		/// </summary>
		/// <param name="element">a <see cref="ParsedElement" /></param>
		private ParsedElement SetPageOffset(ParsedElement element)
		{
			// Adds the offset attributes like SetPageProperties but leaves ZOrder unchanged.
			if(element != null) 
			{
                element.AddAttribute("XOffset", this.xOffset);
                element.AddAttribute("YOffset", this.yOffset);
				return element;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Modifies positions of all child elements according to the delivered offset.
		/// </summary>
		/// <param name="node">a node.</param>
		/// <returns>Node with new coordinates.</returns>
		private n SetPageOffset(n node) 
		{
			// Moves the node's own p string by the current offsets; "10 20" with offsets 100 and 0
			// becomes "110 20". The node is changed in place and also returned.
			if(node != null) 
			{
					
				Point p = CDXMLProcessor<Environment>.ParseCoords(node.p, null);

				p.X = p.X + double.Parse(xOffset);
				p.Y = p.Y + double.Parse(yOffset);
				node.p = p.X + " " + p.Y;

				return node;
			} 

			return null;
		}
		
		/// <summary>
		/// Parses the border.
		/// </summary>
		/// <param name="border">The border.</param>
		/// <returns></returns>
		private ParsedElement ParseBorder( translator.cdxml.dom.border border )
		{
			// ParsePage attaches borders to the TablePage element of a table page, not to the page
			// itself.
			ParsedElement resultant = new ParsedElement();

			resultant.Id = border.id;
			resultant.Name = "Border";

			resultant.AddAttribute( "Side", border.Side );

			if( border.LineType != null ) resultant.AddAttribute( "LineType", border.LineType );
			if( border.LineWidth != null ) resultant.AddAttribute( "LineWidth", border.LineWidth );

			resultant.AddElement(ParseColor(border.fgRGBA, border.color));

			return resultant;
		}

		private List<ParsedElement> ParseStoichiometryGrid( stoichiometrygrid grid ) {
            List<ParsedElement> result = new List<ParsedElement>();
			// Returns all visible grid texts first and the StoichiometryGrid element last.
			// Components and their text placeholders are children of the grid element.
			ParsedElement gridElement = new ParsedElement();

			gridElement.Environment = environment;
			gridElement.Id = grid.id;

			gridElement.Name = "StoichiometryGrid";
			
			gridElement.AddElement(ParseColor(grid.fgRGBA, grid.color));

			gridElement.ZOrder = int.Parse(grid.Z);

			gridElement.AddAttribute( "P", grid.p );
			// PageWidth carries the document's whole BoundingBox string as stored by
			// BuildStructure.
			gridElement.AddAttribute( "PageWidth", documentElement.GetAttribute( "BoundingBox" ) );

			// Maximal number of digits
            int maxDigits = grid.Items.Length.ToString().Length;

            // Component ids are zero-padded to the number of digits in the item count, so 12 items
            // turn id "5" into "05".
            foreach ( object o in grid.Items ) {
                if ( o is sgcomponent ) {
                    sgcomponent comp = ( sgcomponent ) o;

                    // Hidden components are skipped, and an sgdatum counts only when its Visible
                    // is exactly "yes".
                    if ( comp.Visible.Equals( NOT_VISIBLE ) ) continue;

                    ParsedElement component = new ParsedElement();
                    component.Id = ZeroPadString( comp.id, maxDigits );

                    component.Name = "Component";
					component.AddAttribute( "Width", comp.Width );

					if( comp.ComponentIsHeader != null)
					{
						component.AddAttribute( "Header", comp.ComponentIsHeader );
					}

					if( comp.ComponentIsReactant != null)
					{
						component.AddAttribute( "ComponentIsReactan", comp.ComponentIsReactant );
					}


					foreach ( object o2 in comp.Items ) {
                        if ( o2 is sgdatum ) {
                            sgdatum d =  ( sgdatum ) o2;

                            if ( !d.Visible.Equals( "yes" ) ) continue;

                            foreach ( object o3 in d.Items ) {
                                if ( o3 is objecttag ) {
                                    objecttag o4 = ( objecttag ) o3;
                                    foreach ( t textNode in o4.t ) {
                                        ParsedElement textContainer = new ParsedElement();
                                        // Each text gets a three-digit TextComponent placeholder
                                        // with its bounding box even when hidden, but only visible
                                        // texts are parsed and returned.
                                        textContainer.Id = ZeroPadString( textNode.id, SGDATUM_NUMBER_OF_DIGITS );
                                        textContainer.Name = "TextComponent";
                                        textContainer.AddAttribute( "BoundingBox", textNode.BoundingBox );
                                        component.AddElement(textContainer);

                                        if ( textNode.Visible.Equals( NOT_VISIBLE ) ) continue;

                                        result.AddRange( ParseText( textNode, grid.Z ) );
                                    }
                                }
                            }
                        }
                    }
                    gridElement.AddElement( component );
                }
            }
            result.Add( gridElement );
            return result;
		}

		private List<ParsedElement> ParseObjectTag( objecttag objectTag, ParsedElement owner ){
			// Returns a one-element list holding an ObjectTag element; texts inside the tag become
			// its children rather than separate page elements.
			List<ParsedElement> result = new List<ParsedElement>();
			List<ParsedElement> texts = new List<ParsedElement>();
			ParsedElement objectTagElement = new ParsedElement();
			objectTagID ++;
			objectTagElement.Id = "ObjectTag" + objectTagID;
			objectTagElement.Environment = environment;
			objectTagElement.Name = "ObjectTag";

			if(owner != null){
				// The owner is linked both as an object and by its id in OwnerId.
				objectTagElement.Owner = owner;
				objectTagElement.AddAttribute("OwnerId", owner.Id);
			}

			if(objectTag.DisplayName != null){
				objectTagElement.AddAttribute("DisplayName", objectTag.DisplayName);
			}
			if(objectTag.Name != null){
				objectTagElement.AddAttribute("Name", objectTag.Name);
			}
			if(objectTag.Persistent != null){
				objectTagElement.AddAttribute("Persistent", objectTag.Persistent);
			}
			if(objectTag.PositioningAngle != null){
				objectTagElement.AddAttribute("PositioningAngle", objectTag.PositioningAngle);
			}
			if(objectTag.PositioningOffset != null){
				objectTagElement.AddAttribute("PositioningOffset", objectTag.PositioningOffset);
			}
			if(objectTag.PositioningType != null){
				objectTagElement.AddAttribute("PositioningType", objectTag.PositioningType);
			}
			if(objectTag.TagType != null){
				objectTagElement.AddAttribute("TagType", objectTag.TagType);
			}
			objectTagElement.AddAttribute("TagTypeSpecified", objectTag.TagTypeSpecified.ToString());
			if(objectTag.Tracking != null){
				objectTagElement.AddAttribute("Tracking", objectTag.Tracking);
			}
			if(objectTag.Value != null){
				objectTagElement.Value = objectTag.Value;
			}
			bool hasText = false;
			// A text is parsed only once a non-empty S run has been seen. With an owner, the
			// owner's ZOrder is the parent order, so the texts sit one above it.
			if(objectTag.t != null){
				foreach(t text in objectTag.t){
					foreach(object item in text.Items){
						if(item is s && ((s)item).Text != null && !((s)item).Text.Equals(""))
						{
							hasText = true;
						}
					}
					if(hasText){
						if(owner!=null){
							texts.AddRange(ParseText(text, owner.ZOrder.ToString()));
						}else{
							texts.AddRange(ParseText(text, null));
							hasText = false;
						}
					}
				}
			}
			objectTagElement.AddAllElements(texts);
			result.Add(objectTagElement);
			return result;
		}

        /// <summary>
        /// Gets max Z Order from basic objects of altGroup and constraints.
        /// </summary>
        /// <param name="basisObjects">BasisObjects of constraint</param>
        /// <param name="elementZOrder">constraint Zorder</param>
        /// <returns>int greateZOrder</returns>
		private int GetZOrderFromBasisObjects(string basisObjects, int elementZOrder){
			// Takes the highest ZOrder among the bonds joined to each listed id, then the larger
			// of that and the element's own order; joined bonds at 3 and 7 with elementZOrder 5
			// give 7. An id with no joined bonds adds nothing.
			int z = 0;
			string b = basisObjects.Trim();
			string[] bondIDs = b.Split(' ');
			for (int i=0; i<bondIDs.Length;i++) {
				string bondID = bondIDs[i]; 
				int zt = 0;
				List<ParsedElement> joiningBonds = environment.GetJoinedBonds ( bondID );
				if (joiningBonds != null) {
					for(int x = 0; x< joiningBonds.Count;x++){
						zt = environment.GetJoinedBonds(bondID)[x].ZOrder;
						if(zt > z){
							z = zt;
						}
					}	
				}
			}
			z = z>elementZOrder?z:elementZOrder;
			return z;
		}

        /// <summary>
        /// Parse and handle Spectrum objects.
        /// </summary>
        /// <param name="spectrumTag"></param>
        /// <returns>List<ParsedElement></returns>
		private List<ParsedElement> ParseSpectrum(spectrum spectrumTag){
            // Returns the spectrum's tag elements first and the Spectrum element last. Value holds
            // all string parts of the content joined without separators.
            List<ParsedElement> result = new List<ParsedElement>();
            //element contain a container to a huge block of text/numbers under a CDATA
            ParsedElement element = new ParsedElement();
			element.Environment = environment;
			element.Id = spectrumTag.id;
			element.Name = "Spectrum";
			if(spectrumTag.Z != null){
				element.ZOrder = int.Parse(spectrumTag.Z);
			}
			if(spectrumTag.XSpacing != null){
				element.AddAttribute("XSpacing", spectrumTag.XSpacing);
			}
			if(spectrumTag.XLow != null){
				element.AddAttribute("XLow", spectrumTag.XLow);
			}
			if(spectrumTag.BoundingBox != null){
				element.AddAttribute("BoundingBox", spectrumTag.BoundingBox);
			}
			if(spectrumTag.XAxisLabel != null){
				element.AddAttribute("XAxisLabel", spectrumTag.XAxisLabel);
			}
			if(spectrumTag.YAxisLabel != null){
				element.AddAttribute("YAxisLabel", spectrumTag.YAxisLabel);
			}
			if(spectrumTag.XType != null){
				element.AddAttribute("XType", spectrumTag.XType);
			}
			if(spectrumTag.YType != null){
				element.AddAttribute("YType", spectrumTag.YType);
			}
			if(spectrumTag.Class != null){
				element.AddAttribute("Class", spectrumTag.Class);
			}
            element.AddElement(ParseColor(spectrumTag.fgRGBA, spectrumTag.color));
            StringBuilder textContent = new StringBuilder();
			foreach(object item in spectrumTag.Text){
				if(item is string){
					textContent.Append(item);
				}else if(item is objecttag){
					List<ParsedElement> propEl = ParseObjectTag((objecttag)item, element);
					result.AddRange(propEl);
				}
			}
			element.Value = textContent.ToString();
			result.Add(element);
			return result;
		}

		private List<ParsedElement> ParseAlternativeGroup(altgroup group, ParsedPage currentPage){
			// Returns the group's texts followed by the AlternativeGroup element; fragments inside
			// the group are written straight to currentPage.
			List<ParsedElement> returnList = new List<ParsedElement>();
			ParsedElement element = new ParsedElement();

			element.Environment = environment;
			element.Name = "AlternativeGroup";
			element.Id = "AlternativeGroup" + group.id;
			element.AddAttribute("GroupFrame", group.GroupFrame);
			element.AddAttribute("TextFrame", group.TextFrame);
			if(group.Z != null){
				element.ZOrder = int.Parse(group.Z);
			}
			foreach(object item in group.Items){
				if(item is t){
					List<ParsedElement> altGroupList = ParseText((t)item, group.Z);
					// Each text gives the first Color child of its first parsed element to the
					// group element.
					element.AddElement(altGroupList[0].GetElements("Color")[0]);
					// Without a group Z, the group takes the order of each text in turn, so the
					// last text decides.
					if(group.Z == null){
						element.ZOrder = altGroupList[0].ZOrder;
					}
					returnList.AddRange(altGroupList);
				}else if(item is fragment){
					ParseFragment((fragment) item, currentPage);
				}
			}
			returnList.Add(element);
			return returnList;
        }
        /// <summary>
        /// Z is required. With BasisObjects the order is raised to at least the highest joined
        /// bond, and tag elements come before the Constraint element in the result.
        /// </summary>
        public List<ParsedElement> ParseConstraint( constraint constraint ) {
			List<ParsedElement> parsedElementList = new List<ParsedElement>();
			ParsedElement element = new ParsedElement();

			element.Environment = environment;
			element.Id = constraint.id;
			element.Name = "Constraint";

			element.AddAttribute("ConstraintType", constraint.ConstraintType);
			element.AddAttribute("ConstraintMin", constraint.ConstraintMin);
			element.AddAttribute("ConstraintMax", constraint.ConstraintMax);
			element.AddAttribute("BasisObject", constraint.BasisObjects);

			int zOrder = int.Parse(constraint.Z);
			if(constraint.BasisObjects != null){
				zOrder = GetZOrderFromBasisObjects(constraint.BasisObjects, zOrder);
			}
			element.ZOrder = zOrder;
			if(constraint.HashSpacing != null){
				element.AddAttribute("HashSpacing", constraint.HashSpacing);
			}
			if(constraint.LineWidth != null){
				element.AddAttribute("LineWidth", constraint.LineWidth);
			}
			
            element.AddElement(ParseColor(constraint.fgRGBA, constraint.color));
            foreach ( object o in constraint.Items ) {
                if ( o is objecttag ) {
                    List<ParsedElement> props = ParseObjectTag( ( objecttag ) o, element );
                    parsedElementList.AddRange( props );
                }
            }

			parsedElementList.Add(element);
			return parsedElementList;
        }

        /// <summary>
        /// Uses the same order rule as ParseConstraint, and tag elements come before the Geometry
        /// element in the result.
        /// </summary>
        public List<ParsedElement> ParseGeometric( geometry geometry ) {
			List<ParsedElement> parsedElementList = new List<ParsedElement>();
			ParsedElement element = new ParsedElement();
			element.Environment = environment;
			element.Name = "Geometry";
			element.Id = geometry.id;
			if(geometry.LineWidth!=null){
				element.AddAttribute("LineWidth", geometry.LineWidth);
			}

            element.AddAttribute( "GeometryType", geometry.GeometricFeature );

            int zOrder = int.Parse(geometry.Z);
            if(geometry.BasisObjects != null){
                zOrder = GetZOrderFromBasisObjects(geometry.BasisObjects, zOrder);
            }
            element.ZOrder = zOrder;

            element.AddAttribute( "BasisObject", geometry.BasisObjects );

			if( geometry.RelationValue != null)
			{
				element.AddAttribute( "RelationValue", geometry.RelationValue );
			}
			if(geometry.BoundingBox != null){
				element.AddAttribute("BoundingBox", geometry.BoundingBox);
			}
            // The element is registered in the environment under the geometry id before its color
            // and tags are added.
            environment.AddGeometricPlaneObject(geometry.id, element);
            element.AddElement(ParseColor(geometry.fgRGBA, geometry.color));
			if(geometry.Items != null){
				foreach ( Object node in geometry.Items ) {
					if ( node is objecttag ) {
						List<ParsedElement> props = ParseObjectTag( ( objecttag ) node, element );
						parsedElementList.AddRange( props );
					}
				}
			}

			parsedElementList.Add(element);
			return parsedElementList;
        }

		/// <summary>
		/// this method replaces 9 bioshapes
		///  and receives a param and a type top select
		///  proper construction of the bioshape
		/// </summary>
		public ParsedElement ParseBioShape( bioshape bioShape ) {
			// The four membrane kinds share the OrnamentedBioShape name, and any other
			// BioShapeType is used as the name unchanged. BioShapeType must be present.
			ParsedElement resultant = new ParsedElement();
			resultant.Environment = environment;
			resultant.Id = bioShape.id;

            if (bioShape.BioShapeType.Equals("MembraneLine") || bioShape.BioShapeType.Equals("MembraneArc") || bioShape.BioShapeType.Equals("MembraneEllipse") || bioShape.BioShapeType.Equals("MembraneMicelle")) {
                resultant.Name = "OrnamentedBioShape";
            } else {
                resultant.Name = bioShape.BioShapeType;
            }

            if ( bioShape.xyz != null ) {
                resultant.AddAttribute( "Position", bioShape.xyz );
            }
            if ( bioShape.BioShapeType != null ) {
                resultant.AddAttribute( "BioShapeType", bioShape.BioShapeType );
            }
            if ( bioShape.MajorAxisEnd3D != null ) {
                resultant.AddAttribute( "MajorAxisEnd3D", bioShape.MajorAxisEnd3D );
            }
            if ( bioShape.MinorAxisEnd3D != null ) {
                resultant.AddAttribute( "MinorAxisEnd3D", bioShape.MinorAxisEnd3D );
            }
            if ( bioShape.FadePercent != null ) {
                resultant.AddAttribute( "FadePercent", bioShape.FadePercent );
            }
            if ( bioShape.BoundingBox != null ) {
                resultant.AddAttribute( "BoundingBox", bioShape.BoundingBox );
            }
            if ( bioShape.Z != null ) {
                resultant.ZOrder = int.Parse( bioShape.Z );
            }
            if ( bioShape.NeckWidth != null ) {
                resultant.AddAttribute( "NeckWidth", bioShape.NeckWidth );
            }
            if ( bioShape.CylinderWidth != null ) {
                resultant.AddAttribute( "CylinderWidth", bioShape.CylinderWidth );
            }
            if ( bioShape.CylinderHeight != null ) {
                resultant.AddAttribute( "CylinderHeight", bioShape.CylinderHeight );
            }
            if ( bioShape.CylinderDistance != null ) {
                resultant.AddAttribute( "CylinderDistance", bioShape.CylinderDistance );
            }
            if ( bioShape.PipeWidth != null ) {
                resultant.AddAttribute( "PipeWidth", bioShape.PipeWidth );
            }
            if ( bioShape.HelixProteinExtra != null ) {
                resultant.AddAttribute( "HelixProteinExtra", bioShape.HelixProteinExtra );
            }
            if ( bioShape.FillType != null ) {
                resultant.AddAttribute( "FillType", bioShape.FillType );
            }
            if ( bioShape.LineType != null ) {
                resultant.AddAttribute( "LineType", bioShape.LineType );
            }
            if ( bioShape.LineWidth != null ) {
                resultant.AddAttribute( "LineWidth", bioShape.LineWidth );
            }
            if ( bioShape.BoldWidth != null ) {
                resultant.AddAttribute( "BoldWidth", bioShape.BoldWidth );
            }
            if ( bioShape.HashSpacing != null ) {
                resultant.AddAttribute( "HashSpacing", bioShape.HashSpacing );
            }
            if ( bioShape.DNAWaveHeight != null ) {
                resultant.AddAttribute( "DNAWaveHeight", bioShape.DNAWaveHeight );
            }
            if ( bioShape.DNAWaveLength != null ) {
                resultant.AddAttribute( "DNAWaveLength", bioShape.DNAWaveLength );
            }
            if ( bioShape.DNAWaveOffset != null ) {
                resultant.AddAttribute( "DNAWaveOffset", bioShape.DNAWaveOffset );
            }
            if ( bioShape.DNAWaveWidth != null ) {
                resultant.AddAttribute( "DNAWaveWidth", bioShape.DNAWaveWidth );
            }
            if ( bioShape.MembraneElementSize != null ) {
                resultant.AddAttribute( "MembraneElementSize", bioShape.MembraneElementSize );
            }
            if ( bioShape.MembraneStartAngle != null ) {
                resultant.AddAttribute( "MembraneStartAngle", bioShape.MembraneStartAngle );
            }
            if ( bioShape.MembraneEndAngle != null ) {
                resultant.AddAttribute( "MembraneEndAngle", bioShape.MembraneEndAngle );
            }
            if ( bioShape.GproteinUpperHeight != null ) {
                resultant.AddAttribute( "GproteinUpperHeight", bioShape.GproteinUpperHeight );
            }
            if ( bioShape.GproteinLowerHeight != null ) {
                resultant.AddAttribute( "GproteinLowerHeight", bioShape.GproteinLowerHeight );
            }
            if ( bioShape.EnzymeReceptorSize != null ) {
                resultant.AddAttribute( "EnzymeReceptorSize", bioShape.EnzymeReceptorSize );
            }
			resultant.AddElement(ParseColor(bioShape.fgRGBA, bioShape.color));
			// Child curves become Curve elements with ids "10", "11", ... counted per bio shape;
			// only their line type, fill, fade and color are kept.
			int curveId = 10;
            if ( bioShape.Items != null )
            {
                foreach ( object o in bioShape.Items )
                {
                    if ( o is curve )
                    {
                        curve cur = ( curve )o;
                        ParsedElement curveElement = new ParsedElement();
                        curveElement.Id = Convert.ToString( curveId++ );
                        curveElement.Name = "Curve";
                        if ( cur.LineType != null )
                        {
                            curveElement.AddAttribute( "LineType", cur.LineType );
                        }
                        if ( cur.FillType != null )
                        {
                            curveElement.AddAttribute( "FillType", cur.FillType );
                        }
                        if ( cur.FadePercent != null )
                        {
                            curveElement.AddAttribute( "FadePercent", cur.FadePercent );
                        }
						curveElement.AddElement(ParseColor(cur.fgRGBA, cur.color));
                        resultant.AddElement( curveElement );
                    }
                }
            }

			return resultant;
		}


		public static string ZeroPadString( string keyString, int numberOfDigits ) {
            // Pads with leading zeros to the given width, so ("7", 3) gives "007". A longer key
            // such as ("1234", 3) comes back unchanged because the loop does not run.
            int numberOfZeroes = numberOfDigits - keyString.Length;
            StringBuilder builder = new StringBuilder();
            for ( int i = 0; i < numberOfZeroes; i++ ) {
                builder.Append( '0' );
            }
            return builder.Append( keyString ).ToString();
        }
    }
}
