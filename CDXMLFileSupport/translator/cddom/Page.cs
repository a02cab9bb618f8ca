/*
 * A page belongs to a document and holds an ordered list of layers, and it can itself sit in a
 * layer as content next to shapes. Its CompareTo orders layer contents by ZOrder and, between
 * pages with the same ZOrder, by numeric Id.
 */
using System;
using System.Collections.Generic;
using translator.cddom.properties;

namespace translator.cddom
{
    public class Page: ILayerContent, IComparable
    {
        private Document myContainerDocument;
        private string myId;
        private BoundingBox myBoundingBox;
        private Layer myParentLayer;
        private int myZOrder;
        List<Layer> myLayers = new List<Layer>();

        public Page()
        {
            
        }

        public Page(string id)
        {
            myId = id;
        }

        /// <summary>
        /// A null layer throws before anything changes; otherwise the layer is pointed back at this
        /// page and appended.
        /// </summary>
        public virtual void AddLayer(Layer layer)
        {
            if (layer == null)
            {
                throw new CDDOMException("The layer can't be null");
            }
            layer.Page = this;
            myLayers.Add(layer);
        }
        /// <summary>
        /// Returns int.MaxValue for an argument that is not ILayerContent, or for this page itself.
        /// When the ZOrders differ, it returns their order. When they are equal, it compares Ids
        /// numerically against another page, so "9" sorts before "10", and returns -1 against any
        /// other content. Ids must parse as integers, so a page built without an Id throws here
        /// once it ties with another page.
        /// </summary>
        public int CompareTo(object page)
        {
            int value = int.MaxValue;

            if (page is ILayerContent)
            {
                ILayerContent layerContent = (ILayerContent) page;
                if (layerContent != this)
                {
                    // The difference is zero exactly when the two ZOrders are equal, even if the
                    // subtraction wraps.
                    if (layerContent.ZOrder - ZOrder == 0)
                    {
                        if (layerContent is Page)
                        {
                            int thisId = int.Parse(myId);
                            int otherId = int.Parse(((Page) layerContent).Id);
                            value = thisId.CompareTo(otherId);
                        }
                        else
                        {
                            value = -1;
                        }
                    }
                    else
                    {
                        value = ZOrder.CompareTo(layerContent.ZOrder);
                    }
                }
            }
            return value;
        }

        public List<Layer> Layers
        {
            get
            {
                return myLayers;
            }
        }

        public Document Document
        {
            get { return myContainerDocument; }

            set { myContainerDocument = value; }
        }

        public int ZOrder
        {
            get { return myZOrder; }

            set { myZOrder = value; }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                return myBoundingBox;
            }

            set
            {
                myBoundingBox = value;
            }
        }

        /// <summary>
        /// Read-only; only the Page(string) constructor sets it.
        /// </summary>
        public string Id
        {
            get { return myId; }

        }

        public Layer Layer
        {
            get { return myParentLayer; }

            set { myParentLayer = value; }
        }


    }
}
