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
	public class stoichiometrygrid {
		private object[] itemsField;
		private string idField;
		private string pField;
		private string zField;
		private string colorField;
		private string fgRGBAField;
		[XmlElement("sgcomponent", typeof(sgcomponent))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string p { get { return this.pField; } set { this.pField = value; } }
		[XmlAttribute]
		public string Z { get { return this.zField; } set { this.zField = value; } }
		[XmlAttribute]
		public string color { get { return this.colorField; } set { this.colorField = value; } }
		[XmlAttribute]
		public string fgRGBA { get { return this.fgRGBAField; } set { this.fgRGBAField = value; } }
	}
}
