/*
 * A named tree node with an optional text value, built on the generic parsed-object base, which
 * supplies the id, the ordered child list and the attributes. Callers find direct children by name
 * with GetElements, and Copy clones a node together with its whole subtree.
 */
using System;
using System.Collections.Generic;

namespace translator
{
    public class ParsedElement : ParsedObject<ParsedElement>
    {
        private String myName;
        private String myValue;
        
        public ParsedElement()
        {
        }
        /// <summary>
        /// Scans only direct children, in insertion order, comparing Name by string equality;
        /// returns a new list, empty when nothing matches.
        /// </summary>
        public List<ParsedElement> GetElements(string name)
        {
            List<ParsedElement> ret = new List<ParsedElement>();
            foreach (KeyValuePair<string, ParsedElement> pair in myElements)
            {
                if (pair.Value.Name == name)
                {
                    ret.Add(pair.Value);
                }
            }
            return ret;
        }


        /// <summary>
        /// Deep copy: id, name, value and attributes are carried over, and each child is copied
        /// recursively and appended through AddElement, so child order is preserved. ZOrder, Owner
        /// and Environment are not set on the copy.
        /// </summary>
        public ParsedElement Copy()
        {
            
            ParsedElement copy = new ParsedElement();
            copy.myId = myId;
            copy.myName = myName;
            copy.myValue = myValue;
            if (myElements.Count > 0)
            {
                foreach (KeyValuePair<string, ParsedElement> pair in myElements)
                {
                    copy.AddElement(pair.Value.Copy());
                }
            }
            foreach (KeyValuePair<string, string> pair in myAttributes)
            {
                // Key order is copied separately because the dictionary alone does not keep the
                // order in which names were first added.
                copy.myAttributes.Add(pair.Key, pair.Value);
            }
            foreach (String key in myAttributeKeys)
            {
                copy.myAttributeKeys.Add(key);
            }
            return copy;
        }


        public virtual String Name
        {
            set
            {
                myName = value;
            }
            get
            {
                return myName;
            }
        }
        public String Value
        {
            set
            {
                myValue = value;
            }
            get
            {
                return myValue;
            }
        }

        public override Environment Environment
        {
            set
            {
                myEnvironment = value;
            }
            get
            {
                return myEnvironment;
            }
        }



    }
}
