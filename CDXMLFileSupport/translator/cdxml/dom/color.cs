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
	public class color {
		private string rField;
		private string gField;
		private string bField;
		[XmlAttribute]
		public string r { get { return this.rField; } set { this.rField = value; } }
		[XmlAttribute]
		public string g { get { return this.gField; } set { this.gField = value; } }
		[XmlAttribute]
		public string b { get { return this.bField; } set { this.bField = value; } }
	}
}
