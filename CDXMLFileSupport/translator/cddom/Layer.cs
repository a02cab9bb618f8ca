using System;
using System.Collections.Generic;

namespace translator.cddom
{
    /// <summary>
    /// Holds a page layer's contents in CompareTo order, with items that compare equal kept in the
    /// order they were added.
    /// </summary>
    public class Layer
    {
        private Page myPage;

        List<ILayerContent> myContents = new List<ILayerContent>();

        public Layer()
        {
            
        }

        /// <summary>
        /// A null content throws CDDOMException.
        /// </summary>
        public virtual void AddContent(ILayerContent content)
        {
            if (content == null)
            {
                throw new CDDOMException("The shape can't be null");
            }
            // one insertion step keeps the adding order on equal ZOrder: List.Sort is not stable, and a Page gives -1 both ways beside a shape
            int index = myContents.Count;
            while (index > 0 && content.CompareTo(myContents[index - 1]) < 0) index--;
            // Example: with ZOrders [1, 3, 3], a new 3 goes to index 3 and a new 2 goes to index
            // 1.
            myContents.Insert(index, content);
            // The back-reference is set only here.
            content.Layer = this;
        }


        /// <summary>
        /// This is the live list. Adding through it skips both the ordering and the Layer
        /// back-reference.
        /// </summary>
        public List<ILayerContent> Contents
        {
            get
            {
                return myContents;
            }

        }

        public Page Page
        {
            get { return myPage; }

            set { myPage = value; }
        }
    }
}
