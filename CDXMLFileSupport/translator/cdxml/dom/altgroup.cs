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
	public class altgroup {
		private object[] itemsField;
		private string idField;
		private string zField;
		private string groupFrameField;
		private string textFrameField;
		[XmlElement("t", typeof(t))]
		[XmlElement("fragment", typeof(fragment))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string Z { get { return this.zField; } set { this.zField = value; } }
		[XmlAttribute]
		public string GroupFrame { get { return this.groupFrameField; } set { this.groupFrameField = value; } }
		[XmlAttribute]
		public string TextFrame { get { return this.textFrameField; } set { this.textFrameField = value; } }
	}
}
