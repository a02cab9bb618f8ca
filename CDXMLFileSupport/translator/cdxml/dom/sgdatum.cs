using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace translator.cdxml.dom {
	[Serializable()]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	[XmlRoot(Namespace = "", IsNullable = false)]
	[XmlType(AnonymousType = true)]
	public class sgdatum {
		private object[] itemsField;
		private string visibleField;
		public sgdatum() {
			this.visibleField = "yes";
		}
		[XmlElement("objecttag", typeof(objecttag))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[DefaultValue("yes")]
		[XmlAttribute]
		public string Visible { get { return this.visibleField; } set { this.visibleField = value; } }
	}
}
