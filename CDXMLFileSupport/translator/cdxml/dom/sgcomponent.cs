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
	public class sgcomponent {
		private object[] itemsField;
		private string idField;
		private string visibleField;
		private string widthField;
		private string componentIsHeaderField;
		private string componentIsReactantField;
		public sgcomponent() {
			this.visibleField = "yes";
		}
		[XmlElement("sgdatum", typeof(sgdatum))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[DefaultValue("yes")]
		[XmlAttribute]
		public string Visible { get { return this.visibleField; } set { this.visibleField = value; } }
		[XmlAttribute]
		public string Width { get { return this.widthField; } set { this.widthField = value; } }
		[XmlAttribute]
		public string ComponentIsHeader { get { return this.componentIsHeaderField; } set { this.componentIsHeaderField = value; } }
		[XmlAttribute]
		public string ComponentIsReactant { get { return this.componentIsReactantField; } set { this.componentIsReactantField = value; } }
	}
}
