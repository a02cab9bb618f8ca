using System;
using System.Collections.Generic;

namespace translator.cddom
{
    public class Layer
    {
        private Page myPage;

        List<ILayerContent> myContents = new List<ILayerContent>();

        public Layer()
        {
            
        }

        public virtual void AddContent(ILayerContent content)
        {
            if (content == null)
            {
                throw new CDDOMException("The shape can't be null");
            }
            myContents.Add(content);
            myContents.Sort();
            content.Layer = this;
        }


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
