/*
 * Root of the document model: owns the ordered page list and the document properties, and links
 * each added page back to itself.
 */
using System.Collections.Generic;
using translator.cddom.properties;

namespace translator.cddom
{
    public class Document
    {
        List<Page> myPages = new List<Page>();
        private DocumentProperties myProperties;
        private bool myIsContainerShadedShapes;


        public Document()
        {
           
        }

        /// <summary>
        /// Pages are kept in the order they are added, and a null page throws before anything
        /// changes. Pages returns the live list, so adding through it skips both this check and the
        /// back-reference.
        /// </summary>
        public virtual void AddPage(Page page)
        {
            if (page == null)
            {
                throw new CDDOMException("The page can't be null");
            }  
            page.Document = this;
            myPages.Add(page);
        }


        public DocumentProperties Properties
        {
            get { return myProperties;  }
            set { myProperties = value;  }
        }


        public List<Page> Pages
        {
            get{ return myPages; }

            
        }

        public bool IsContainerShadedShapes
        {
            get
            {
                return myIsContainerShadedShapes;
            }

            set
            {
                myIsContainerShadedShapes = value;
            }
        }
    }
}
