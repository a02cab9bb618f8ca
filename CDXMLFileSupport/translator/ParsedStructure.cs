/*
 * Flat registry of parsed objects indexed by their id. Adding an object whose id is already
 * present replaces the stored object, while myKeys keeps each id only once, in order of its first
 * addition. Lookups by an unknown id throw instead of returning null.
 */
using System;
using System.Collections.Generic;

namespace translator
{
    public class ParsedStructure
    {
        private Dictionary<String, IParsedObject> myElements;
        private List<String> myKeys;

        public ParsedStructure()
        {
            myElements = new Dictionary<String, IParsedObject>();
            myKeys = new List<String>();
        }
        public void AddElement(IParsedObject element)
        {
            if (!myElements.ContainsKey(element.Id))
            {
                myKeys.Add(element.Id);
                
            }
            // Indexer assignment overwrites an existing entry instead of throwing as
            // Dictionary.Add would.
            myElements[element.Id] = element;
        }
        /// <summary>
        /// An unknown id raises TranslatorException naming that id; a null id makes TryGetValue
        /// throw ArgumentNullException first.
        /// </summary>
        public IParsedObject GetElement(String id)
        {

            IParsedObject result;
            myElements.TryGetValue(id, out result);
            if (result == null)
            {
                throw new TranslatorException("Element not found: \"" + id + "\"");
            }
            return result;
        }
        /// <summary>
        /// Returns a new list in dictionary enumeration order, not in myKeys order.
        /// </summary>
        public List<IParsedObject> GetElements()
        {
            List<IParsedObject> ret = new List<IParsedObject>();
            foreach (IParsedObject itm in myElements.Values)
            {
                ret.Add(itm);
            }
            return ret;
        }
    }
}
