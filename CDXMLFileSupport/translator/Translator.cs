using System;
using System.Collections.Generic;
using translator.cddom;
using translator.cddom.properties;
using translator.processors;
using translator.graphics.shapes;
using translator.graphics.shapes.builders;
using translator.graphics.shapes.builders.configurations;
using translator.sources;
using translator.utils;

namespace translator
{
	/// <summary>
	/// The main class for the DraneRel translator.
	/// It has its specific parser and processor factory that are set when the
	/// domain is verified.
	/// With the chosen parser and processor factory, the Translator is able to
	/// produce a DraneRelDOM model from the source indicated.
	/// </summary>
	public class Translator
	{
		/// <summary>
		/// The chosen parser instance; it is null unless the appropriate
		/// parser type for the source has been chosen first.
		/// </summary>
		private IParser myChosenParser;
		
		/// <summary>
		/// The source of CDX data to be translated.
		/// </summary>
		private ISource mySourceToTranslate;
        private Document myResultingDocument;
        
        /// <summary>
        /// Constructs the translator.
        /// </summary>
        public Translator()
        {
        }
        
        /// <summary>
        /// Translates the ISource into a Document.
        /// </summary>
        public void Translate()
        {
            // change to the US Culture which is the one used to produce CDX data.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        	
            // Each call builds a new Document and replaces any earlier result. Parser must be set
            // before calling. The en-US culture set above stays on the calling thread after this
            // method returns.
            myResultingDocument = new Document();

            // the DOM hierarchy has to be built from top to bottom to
            // insure the inheritance-based properties like z-ordering of
            // shapes works.
            // First, we parse the source and put all elements in a hierarchy.
            this.myChosenParser.Parse();
			// retrieve the document global properties
            myResultingDocument.Properties = myChosenParser.DocumentProperties;
            ProcessorFactory processorFactory = myChosenParser.ProcessorFactory;

           
            // through the various pages of the document.
            foreach (IParsedObject parsedElement in myChosenParser.ParsedStructure.GetElements())
            {
				// Only top-level pages produce output. Any other top-level element is skipped
				// here.
				if (parsedElement is IParsedPage)
                {
                    // TranslatePage returns exactly one page. Nested pages end up as layer content
                    // of that page, not as separate document pages.
                    List<Page> pages = TranslatePage((IParsedPage)parsedElement, processorFactory);
                    foreach (Page page in pages)
                    {
                        myResultingDocument.AddPage(page);
                    }
			}
			}

            // add global bounding box based on pages bounding boxes
            BoundingBox docBoundingBox = myResultingDocument.Properties.BoundingBox;

            // The union starts from the box in the document properties, which may be null. Each
            // page contributes the bounds of its shapes, not its own BoundingBox.
            foreach (Page page in myResultingDocument.Pages)
            {
                docBoundingBox = GetUnionOfBounds(docBoundingBox, GetMaxBounds(page));
            }

            // If there is no properties box and no page holds a shape, the box stays null and the
            // properties are left as they were.
            if (docBoundingBox != null)
            {
                myResultingDocument.Properties.BoundingBox = docBoundingBox;
            }
            
            // The document is built, whether it be written out to a file or
            // retrieved through the public method is not this class's concern.
        }

        /// <summary>
        /// A shape gives its own box, and a page gives the union over all of its layers,
        /// recursively. Any other content, or a page with no shapes, gives null.
        /// </summary>
        private BoundingBox GetMaxBounds(ILayerContent currentLayerContent)
        {
            BoundingBox boundingBox = null;
            if (currentLayerContent is Shape)
            {
                boundingBox = ((Shape)currentLayerContent).GetBoundingBox();
            }
            else if (currentLayerContent is Page)
            {
                foreach (Layer layer in ((Page)currentLayerContent).Layers)
                {
                    foreach (ILayerContent content in layer.Contents)
                    {
                        boundingBox = GetUnionOfBounds(boundingBox, GetMaxBounds(content));
                    }
                }
            }
            return boundingBox;
        }

        /// <summary>
        /// A null argument counts as empty, and two nulls give null. When one side is null, the
        /// other box is returned as it is. Example: (0,0, w10,h5) combined with (4,-2, w10,h3) has
        /// min corner (0,-2) and max corner (14,5), giving (0,-2, w14,h7).
        /// </summary>
        public static BoundingBox GetUnionOfBounds(BoundingBox firstBoundingBox, BoundingBox secondBoundingBox)
        {
            BoundingBox unionBoundingBox = null;

            // We want the resulting bounding to be the union of the two originals.

            if (firstBoundingBox == null)
            {
                unionBoundingBox = secondBoundingBox;
            }
            else if (secondBoundingBox == null)
            {
                unionBoundingBox = firstBoundingBox;
            }
            else
            {
                // Calculate the minimum x and y position

                Point minPoint = new Point();

                // On a tie the second value is taken, which is the same number.
                if (firstBoundingBox.Position.X < secondBoundingBox.Position.X)
                {
                    minPoint.X = firstBoundingBox.Position.X;
                }
                else
                {
                    minPoint.X = secondBoundingBox.Position.X;
                }

                if (firstBoundingBox.Position.Y < secondBoundingBox.Position.Y)
                {
                    minPoint.Y = firstBoundingBox.Position.Y;
                }
                else
                {
                    minPoint.Y = secondBoundingBox.Position.Y;
                }                


                Point maxPoint = new Point();

                Point firstMaxPoint = new Point(firstBoundingBox.Position.X + firstBoundingBox.Width, firstBoundingBox.Position.Y + firstBoundingBox.Height);
                Point secondMaxPoint = new Point(secondBoundingBox.Position.X + secondBoundingBox.Width, secondBoundingBox.Position.Y + secondBoundingBox.Height);

                // Calculate the maximum x and y position

                if (firstMaxPoint.X > secondMaxPoint.X)
                {
                    maxPoint.X = firstMaxPoint.X;
                }
                else
                {
                    maxPoint.X = secondMaxPoint.X;
                }


                if (firstMaxPoint.Y > secondMaxPoint.Y)
                {
                    maxPoint.Y = firstMaxPoint.Y;
                }
                else
                {
                    maxPoint.Y = secondMaxPoint.Y;
                }
                // Width and height are measured from the minimum corner, so they are never smaller
                // than either input's extent.
                unionBoundingBox = new BoundingBox(minPoint, maxPoint.X - minPoint.X, maxPoint.Y - minPoint.Y);
            }
            return unionBoundingBox;
        }


        /// <summary>
        /// Translates a ParsedPage into a series of DraneRelDOM pages,
        /// by processing the ParsedElement contained in the ParsedPage.
        /// </summary>
        /// <param name="parsedPage">Parsed version of the current page.</param>
        /// <param name="processorFactory">Processor factory to use for
        /// creating processors.</param>
        /// <returns>List containing the DraneRel DOM pages corresponding to
        /// the parsed page. This includes nested pages.</returns>
        public List<Page> TranslatePage(IParsedPage parsedPage, ProcessorFactory processorFactory)
        {
            // Create the list of pages to return.
            List<Page> pages = new List<Page>();

            // Create a new page and copy the ID, BoundingBox and z order.
            Page newPage = new Page(parsedPage.Id);
            newPage.ZOrder = parsedPage.ZOrder;

            // A single layer will hold all the content for the page:
            Layer layer = new Layer();
            newPage.AddLayer(layer);

            // set bounding box
            double height = Math.Abs(parsedPage.Y2 - parsedPage.Y1);
            // Abs only keeps the sizes non-negative. The position is always (X1, Y1). For example,
            // X1=10 and X2=4 give position 10 with width 6.
            double width = Math.Abs((parsedPage.X2 - parsedPage.X1));
            BoundingBox boundingBox = new BoundingBox(new Point(parsedPage.X1, parsedPage.Y1), width, height);
            newPage.BoundingBox = boundingBox;

            // Add the page to the list of pages to return even if there's no
            // children.
            pages.Add(newPage);

            // descend into structure
            foreach (IParsedObject parsedChild in parsedPage.Elements)
            {
                // Child pages are recognised by the concrete ParsedPage type. Their results go
                // into this page's single layer, which keeps them in z-order under their parent.
                if (parsedChild is ParsedPage)
                {
                    List<Page> childPages = TranslatePage((ParsedPage)parsedChild, processorFactory);
                    foreach (Page page in childPages)
                    {
                        layer.AddContent(page);
                    }
                }
                else if (parsedChild is ParsedElement)
                {
                    // Bound objects produce no shape of their own at this point.
                    if (!(parsedChild is ParsedBoundObject))
                    {
                        ParsedElement parsedElement = (ParsedElement)parsedChild;

                        // This throws KeyNotFoundException when no processor is registered under
                        // the element's name.
                        Processor<Environment> processor = processorFactory.GetProcessor(parsedElement);
                        ShapeBuilderFactory shapeBuilderFactory = ShapeBuilderFactory.Instance;
                        ShapeBuilder shapeBuilder = null;
                        // A null configuration, or no builder for it, means the element adds
                        // nothing to the layer.
                        IShapeBuilderConfiguration configuration = processor.GetResultingConfiguration();
                        if (configuration != null)
                        {
                            shapeBuilder = shapeBuilderFactory.GetBuilder(configuration);
                        }
                        //  did we find one (it's possible to have empty configurations, if for example
                        //  the property we got was equal to its default value.
                        if (shapeBuilder != null)
                        {
                            Shape newShape = shapeBuilder.Build();
                            layer.AddContent(newShape);
                        }
                    } 
                }
            }

            // return all pages created
            return pages;
        }
		
        #region Properties
        public
		IParser Parser 
        {
			set{myChosenParser = value;}
			get{return myChosenParser;}
		}
        public
		ISource Source {
			set{mySourceToTranslate = value;}
			get{return mySourceToTranslate;}
		}
		public
        Document Document {
			set{myResultingDocument = value;}
			get{return myResultingDocument;}
		}
        #endregion
	}
}
