using System;
using System.Collections.Generic;
using System.Text;
using translator.cdxml.dom;

namespace translator.cdxml
{
	/// <summary>
	/// String runs of the <code>t</code> and <code>rlogic</code> nodes.
	/// </summary>
	public partial class CDXMLParser
	{
		/// <summary>
		/// Parses the string runs of a text node; a line break is put where a wrapped line starts.
		/// </summary>
		/// <param name="textNode">The text node.</param>
		/// <param name="parentZOrder">The z order of the parent.</param>
		/// <returns>The S elements.</returns>
		private List<ParsedElement> ParseStringNode(t textNode, string parentZOrder)
		{
			return ParseStringNode(textNode.Items, CreateLineStarts(textNode.LineStarts), textNode.fgRGBA, textNode.color, parentZOrder);
		}

		/// <summary>
		/// Parses the string runs of a rlogic node.
		/// </summary>
		private List<ParsedElement> ParseStringNode(rlogic rLogicNode, string parentZOrder)
		{
			// A rlogic node has no line starts, so no breaks are added.
			return ParseStringNode(rLogicNode.Items, new int[0], rLogicNode.fgRGBA, rLogicNode.color, parentZOrder);
		}

		/// <summary>
		/// Creates one S element per <code>s</code> node: the text is its value, the font (name from the
		/// font table), face, character set and size are attributes, the colour (the parent's if the
		/// run has none) is its child.
		/// </summary>
		private List<ParsedElement> ParseStringNode(object[] items, int[] lineStarts, string fgRGBA, string color, string parentZOrder)
		{
			List<ParsedElement> result = new List<ParsedElement>();
			if( items == null )
			{
				return result;
			}
			// Id width comes from the count of all items, non-s ones included; for example, 12
			// items give ids "01" to "12".
			int digits = items.Length.ToString().Length;
			int offset = 0;
			// Starting as a newline keeps a line start at offset 0 from adding a break before the
			// first character.
			char last = '\n';

			foreach( object o in items )
			{
				if( !(o is s) ) continue;
				s stringNode = (s) o;

				// Text, with the line breaks of wrapped lines
				StringBuilder value = new StringBuilder();
				if( stringNode.Text != null )
				{
					foreach( char c in stringNode.Text )
					{
						// A break goes in only where a wrapped line starts and no newline is
						// already on either side, so existing breaks are never doubled. Offset
						// counts characters across all runs, so line starts are positions in the
						// whole text, not in one run.
						if( last != '\n' && c != '\n' && Array.IndexOf( lineStarts, offset ) >= 0 )
						{
							value.Append( NEW_LINE );
						}
						value.Append( c );
						last = c;
						offset++;
					}
				}

				ParsedElement element = new ParsedElement();
				element.Environment = environment;
				element.Name = "S";
				// Ids are 1-based and count only the S elements made so far.
				element.Id = ZeroPadString( Convert.ToString( result.Count + 1 ), digits );
				element.Value = value.ToString();
				if( parentZOrder != null ) element.ZOrder = int.Parse( parentZOrder );

				font fontNode = null;
				if( stringNode.font != null && fonts.ContainsKey( stringNode.font ) )
				{
					fontNode = fonts[ stringNode.font ];
				}
				element.AddAttribute( "Font", fontNode != null && fontNode.name != null ? fontNode.name : environment.LabelFont );
				element.AddAttribute( "CharSet", fontNode != null && fontNode.charset != null ? fontNode.charset : DEFAULT_STRING_CHAR_SET );
				element.AddAttribute( "Face", stringNode.face != null ? stringNode.face : "0" );
				element.AddAttribute( "Size", stringNode.size != null ? stringNode.size : environment.LabelFontSize.ToString() );

				// Colour of the run, else the one of the text
				if( stringNode.color != null )
				{
					element.AddElement( ParseColor( null, stringNode.color ) );
				}
				else
				{
					element.AddElement( ParseColor( fgRGBA, color ) );
				}

				result.Add( element );
			}
			return result;
		}
	}
}
