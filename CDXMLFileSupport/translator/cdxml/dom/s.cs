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
	public class s {
		private string textField;
		private string fontField;
		private string sizeField;
		private string faceField;
		private string colorField;
		[XmlText]
		public string Text { get { return this.textField; } set { this.textField = value; } }
		[XmlAttribute]
		public string font { get { return this.fontField; } set { this.fontField = value; } }
		[XmlAttribute]
		public string size { get { return this.sizeField; } set { this.sizeField = value; } }
		[XmlAttribute]
		public string face { get { return this.faceField; } set { this.faceField = value; } }
		[XmlAttribute]
		public string color { get { return this.colorField; } set { this.colorField = value; } }
	}
}
