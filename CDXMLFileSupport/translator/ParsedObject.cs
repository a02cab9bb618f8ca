/*
 * Generic base for parsed nodes. It holds an id, a z-order, an owner and an environment, an
 * ordered list of child elements, and string attributes. Children are stored as id/element pairs,
 * so adding and removing match on both the element and the id it had when added. Attributes live
 * in a dictionary, and a parallel key list records the order in which names first appeared.
 * CompareTo orders nodes by z-order.
 */
using System;
using System.Collections.Generic;

namespace translator
{
    public abstract class ParsedObject<P> : IComparable<ParsedObject<P>>, IParsedObject where P : IParsedObject
    {
        protected String myId;
        protected Environment myEnvironment;
        private int myZOrder;
        private ParsedObject<P> myOwner;

        /// <summary>
        /// Each pair's key is the element's Id at the time it was added; if that Id changes later,
        /// RemoveElement and AddElement no longer match the stored pair.
        /// </summary>
        protected List<KeyValuePair<string, P>> myElements = new List<KeyValuePair<string, P>>();
        protected Dictionary<String, String> myAttributes = new Dictionary<String, String>();
        /// <summary>
        /// Holds each attribute name once, at the position of its first AddAttribute; replacing a
        /// value does not move the name.
        /// </summary>
        protected List<String> myAttributeKeys = new List<String>();


        protected ParsedObject()
        {
        }

        /// <summary>
        /// Re-adding a pair already present (same id and equal element) removes it first, so it
        /// moves to the end instead of appearing twice. A different element with the same id is
        /// kept alongside the old one.
        /// </summary>
        public void AddElement(P element)
        {
            if (myElements.Contains(new KeyValuePair<string, P>(element.Id, element)))
            {
                myElements.Remove(new KeyValuePair<string, P>(element.Id, element));
            }
            myElements.Add(new KeyValuePair<string, P>(element.Id, element));
        }
        public void AddAllElements(List<P> elementsToAdd)
        {
            foreach (P element in elementsToAdd)
            {
                this.AddElement(element);
            }
        }
        /// <summary>
        /// Rebuilds the list with the new element first, then re-appends the old children in order.
        /// An element that was already a child is removed again when its old entry is re-added, so
        /// it ends up at its former relative position rather than first.
        /// </summary>
        public void InsertElement(P element)
        {
            List<P> newList = new List<P>();
            foreach (KeyValuePair<string, P> oldElement in myElements)
            {
                newList.Add(oldElement.Value);
            }
            myElements = new List<KeyValuePair<string, P>>();
            AddElement(element);
            AddAllElements(newList);
        }
        public void RemoveElement(P element)
        {
            // Matches by the element's current Id; if no pair matches, nothing changes.
            myElements.Remove(new KeyValuePair<string, P>(element.Id, element));
        }
        public void RemoveAllElements(List<P> elementsToRemove)
        {
            foreach (P element in elementsToRemove)
            {
                this.RemoveElement(element);
            }
        }
        /// <summary>
        /// A new name is appended to the key list; an existing name keeps its key position and only
        /// its value is replaced. The null check comes after these steps, so a null value throws
        /// with the key list already updated and any old value already removed.
        /// </summary>
        public void AddAttribute(String name, String value)
        {
            if (!myAttributes.ContainsKey(name))
            {
                myAttributeKeys.Add(name);
            }
            else
            {
                myAttributes.Remove(name);
            }
            if (value == null)
            {
                throw new ArgumentNullException("Value can't be null. ");
            }
            myAttributes.Add(name, value);

        }
        /// <summary>
        /// A missing name yields the empty string, the same as a stored empty value; use
        /// HasAttribute to tell them apart.
        /// </summary>
        public string GetAttribute(String name)
        {
            String res = "";
            if (myAttributes.ContainsKey(name))
            {
                res = myAttributes[name];
            }
            return res;
        }
        /// <summary>
        /// Checks the key list rather than the dictionary.
        /// </summary>
        public bool HasAttribute(String name)
        {
            return myAttributeKeys.Contains(name);
        }
        /// <summary>
        /// Difference of z-orders, but never 0: equal z-orders give 1. Example: z-orders 3 and 5
        /// give -2, and 4 and 4 give 1.
        /// </summary>
        public int CompareTo(ParsedObject<P> o)
        {
            int res = myZOrder - o.myZOrder;
            if (res == 0)
            {
                res = 1;
            }
            return res;
        }
        public String Id
        {
            set
            {
                myId = value;
            }
            get
            {
                return myId;
            }
        }
        public virtual Environment Environment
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
        public int ZOrder
        {
            set
            {
                myZOrder = value;
            }
            get
            {
                return myZOrder;
            }
        }

        
        /// <summary>
        /// Returns a new list of the children in stored order; changing it does not change this
        /// node.
        /// </summary>
        public List<IParsedObject> Elements
        {
            get
            {
                List<IParsedObject> ret = new List<IParsedObject>();
                foreach (KeyValuePair<string, P> pair in myElements)
                {
                    ret.Add(pair.Value);
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns the attribute values, not their names, in dictionary order rather than in
        /// key-list order.
        /// </summary>
        public ICollection<String> Attributes
        {
            get
            {
                return myAttributes.Values;
            }
        }

        /// <summary>
        /// Not set by AddElement; callers must assign it themselves.
        /// </summary>
        public ParsedObject<P> Owner
        {
            set
            {
                myOwner = value;
            }
            get
            {
                return myOwner;
            }
        }
    }
}
