/*
 * Describes a parsed element as a bag of named string attributes, plus an id, an environment, a
 * drawing order and a list of nested child elements, which together form a tree.
 */
# pragma warning disable 1591

namespace translator
{	
	
	
	public interface IParsedObject
	{		
			void AddAttribute(string name, string value);		
			string GetAttribute(string name);		
			bool HasAttribute(string name);	
			string Id { get; set; }		
			Environment Environment { get; set; }		
			int ZOrder { get; set; }		
			System.Collections.Generic.List<IParsedObject> Elements { get; }		
			System.Collections.Generic.ICollection<string> Attributes { get; }
	}
}
