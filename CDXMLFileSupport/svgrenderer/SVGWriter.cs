/*
 * Turns a translator Document into an SVG XmlDocument and serializes it either to a file or to the
 * Data string. CreateDocument must run first: it builds the root, sizes the viewBox from the
 * document bounding box and the viewport, and walks the first layer of each page. AddSubElements
 * hands each shape to a converter from ConverterFactory and recurses into nested pages through
 * CreatePageGroup. Every page adds a clipPath directly under the root, while drawn content goes
 * into one "drawing" group appended to the root last. Both Write overloads then serialize that
 * shared document field.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using translator.cddom;
using translator.cddom.properties;
using translator.graphics;
using translator.graphics.shapes;
using translator.utils;
using translator;
using System.Xml.XPath;
using svgrenderer.shapes.converters;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer
{
	/// <summary> Class, that writes given document and all files in it in SVG format and and
	/// </summary>
	/// <summary> saves in given directory. Contains methods for saveing document in a directory with all pictures
	/// </summary>
	public class SVGWriter
	{
		/// <summary>
		/// Built by CreateDocument and read by CreatePageGroup and both Write overloads; it stays
		/// null until CreateDocument runs, so calling Write earlier throws.
		/// </summary>
		private XmlDocument document;
		
		/// <summary>
		/// Filled only by the parameterless Write; null before that.
		/// </summary>
		private string data;

        /// <summary>
        /// Zero when the parameterless constructor is used, so CreateDocument then adds no padding
        /// for a non-negative bounding box.
        /// </summary>
        private double viewportWidth;

        private double viewportHeight;
		
		public string Data
		{
			get
			{
				return data;
			}
		}
		public SVGWriter()
		{
		}

		public SVGWriter(double viewportWidth, double viewportHeight)
		{
			this.viewportWidth = viewportWidth;
			this.viewportHeight = viewportHeight;
		}

		/// <summary>Initialize given XmlDocument with the given Document.</summary>
		public void  CreateDocument(Document translatorDocument)
		{

            // Any exception, including ParserException, is written to standard error and
            // swallowed, leaving the document partly built without the drawing group attached to
            // the root.
            try
            {
                // Each call starts a fresh document, replacing any earlier one.
                document = new XmlDocument();
                XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", string.Empty, null);
                XmlElement root = document.CreateElement("svg");
			
                document.InsertBefore(declaration, document.DocumentElement);
                document.AppendChild(root);
                root.SetAttribute("xmlns", "http://www.w3.org/2000/svg");
                root.SetAttribute("xmlns:xlink", "http://www.w3.org/1999/xlink");

			BoundingBox bb = translatorDocument.Properties.BoundingBox;
			
			double x = bb.Position.X;
			double y = bb.Position.Y;
            double width = bb.Width;
            double height = bb.Height;
			double xShift = 0;
			double yShift = 0;

			// Widens the viewBox by half the gap and shifts it left by half of that, which keeps
			// the drawing centered: width 100 in viewport 200 gives xShift 50, width 150 and x
			// moved left by 25, leaving 25 units of margin on each side.
			if (width < viewportWidth)
			{
				xShift = (viewportWidth - width) / 2;
				width += xShift;
				x = x - xShift/2;
			}

			// Same padding for the height: height 60 in viewport 100 gives yShift 20, height 80
			// and y moved up by 10.
			if (height < viewportHeight)
			{
				yShift = (viewportHeight - height) / 2;
				height += yShift;
				y = y - yShift/2;
			}

            /* Create <svg> */
            root.SetAttribute("viewBox", SvgFormatting.FormatCoordinate(x) + " " + SvgFormatting.FormatCoordinate(y) + " " + SvgFormatting.FormatCoordinate(width) + " " + SvgFormatting.FormatCoordinate(height));
			// xMidYMid centers the viewBox when the 100% width and height do not match its aspect
			// ratio.
			root.SetAttribute("preserveAspectRatio", "xMidYMid");
			root.SetAttribute("width", "100%");
			root.SetAttribute("height", "100%");

			XmlElement group = document.CreateElement("g");
			group.SetAttribute("id", "drawing");

			// The background rect starts at the viewBox origin, and its 100% size is taken from
			// the viewport, so it lies behind every page.
			XmlElement rect = document.CreateElement("rect");
			rect.SetAttribute("x", SvgFormatting.FormatCoordinate(x));
			rect.SetAttribute("y", SvgFormatting.FormatCoordinate(y));
			rect.SetAttribute("width", "100%");
			rect.SetAttribute("height", "100%");
			Color backgroundColor = translatorDocument.Properties.BackgroundColor;
			StringBuilder rgb = new StringBuilder();
			rgb.Append("rgb(");
			rgb.Append(backgroundColor.Red);
			rgb.Append(", ");
			rgb.Append(backgroundColor.Green);
			rgb.Append(", ");
			rgb.Append(backgroundColor.Blue);
			rgb.Append(")");
			rect.SetAttribute("fill", rgb.ToString());
			group.AppendChild(rect);

			foreach (Page page in translatorDocument.Pages)
			{
				XmlElement pageGroup = CreatePageGroup(page, root);
				// Only the first layer of each page is rendered; other layers are ignored.
				Layer pageLayer = page.Layers[0];
				group.AppendChild(pageGroup);
				AddSubElements(pageLayer, pageGroup, root);
			}

            /* Append group to svg */
            root.AppendChild(group);
            }
            catch (ParserException pe)
            {
                ExceptionUtils.WriteStackTrace(pe, Console.Error);
            }
            catch (System.Exception ex)
            {
                ExceptionUtils.WriteStackTrace(ex, Console.Error);
            }
		}

		/// <summary>
		/// Adds a clipPath named by page.Id to the root and returns an empty group that refers to
		/// it through url(#id), so content placed in the group is cut to the page bounding box;
		/// each page Id must be unique for its reference to find its own clipPath.
		/// </summary>
		private XmlElement CreatePageGroup(Page page, XmlElement root)
		{
			//
			// Create a clipPath element in the root element.
			//
			XmlElement clipPath = document.CreateElement("clipPath");
			clipPath.SetAttribute("id", page.Id);
			XmlElement clipRect = document.CreateElement("rect");
			clipRect.SetAttribute("x", page.BoundingBox.Position.X.ToString());
			clipRect.SetAttribute("y", page.BoundingBox.Position.Y.ToString());
			clipRect.SetAttribute("width", page.BoundingBox.Width.ToString());
			clipRect.SetAttribute("height", page.BoundingBox.Height.ToString());
			clipPath.AppendChild(clipRect);
			root.AppendChild(clipPath);

			//
			// Create the page group.
			//
			XmlElement pageGroup = document.CreateElement("g");
			pageGroup.SetAttribute("id", "page");
			pageGroup.SetAttribute("clip-path", "url(#" + page.Id + ")");
			return pageGroup;
		}

		/// <summary>
		/// Appends converted shapes in layer order, which is also their painting order, and
		/// recurses into nested pages so each gets its own clipped group inside its parent; content
		/// that is neither a Shape nor a Page is skipped.
		/// </summary>
		private void AddSubElements(Layer pageLayer, XmlElement pageGroup, XmlElement root)
		{
			foreach (ILayerContent content in pageLayer.Contents)
			{
				if (content is Shape)
				{
					Shape shape = (Shape) content;
					IShapeConverter<Shape> converter = ConverterFactory.Instance.GetConverter(shape);
					// The converter creates its elements through this document, so it has to be
					// set before Convert.
					converter.Document = document;
					pageGroup.AppendChild(converter.Convert());
				}
                else
                {
                    if (content is Page)
					{
						Page subPage = (Page) content;
						XmlElement subPageGroup = CreatePageGroup(subPage, root);
						Layer subPageLayer = subPage.Layers[0];
						pageGroup.AppendChild(subPageGroup);
						AddSubElements(subPageLayer, subPageGroup, root);
					}
                }
            }
		}
		
		/// <summary>Write document to the given file in the OutputStream.</summary>
		public void Write(FileInfo file)
		{
			XmlTextWriter writer = new XmlTextWriter(file.FullName, null);
			writer.Formatting = Formatting.None;
			document.Save(writer);
			writer.Close();
		}
		
		public void Write()
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);
			writer.Formatting = Formatting.None;
			document.WriteTo(writer);
			data = sw.ToString();
		}
		
		/// <summary>
		/// Builds a script that, run with the load event, stores the owner document and the element
		/// with id drawing and exposes setDimension and setScale on the top window; setScale puts a
		/// scale transform on that group, so it depends on the id set in CreateDocument.
		/// </summary>
		private string GetScalingScriptCode()
		{
			StringBuilder script = new StringBuilder();
			script.Append("var g_element;\n");
			script.Append("var SVGDoc;\n");
			script.Append("var SVGRoot;\n");
			script.Append("function RunScript(LoadEvent) {\n");
			script.Append("top.SVGsetDimension = setDimension;\n");
			script.Append("top.SVGsetScale = setScale;\n");
			script.Append("SVGDoc\t= LoadEvent.target.ownerDocument;\n");
            script.Append("g_element = SVGDoc.getElementById(\"drawing\");\n");
            script.Append("}\n\n");
			script.Append("function setDimension(w,h) {\n");
			script.Append("SVGDoc.documentElement.setAttribute(\"width\", w);\n");
			script.Append("SVGDoc.documentElement.setAttribute(\"height\", h);\n");
			script.Append("}\n\n");
			script.Append("function setScale(sw, sh) {\n");
			script.Append("g_element.setAttribute(\"transform\", \"scale(\" + sw + \" \" + sh +\")\");\n");
			script.Append("}\n");
			return script.ToString();
		}
	}
}
