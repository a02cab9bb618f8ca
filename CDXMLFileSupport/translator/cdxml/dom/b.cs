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
	public class b {
		private object[] itemsField;
		private string idField;
		private string zField;
		private string bField;
		private string eField;
		private string colorField;
		private string fgRGBAField;
		private string orderField;
		private string displayField;
		private string display2Field;
		private bConnectivity connectivityField;
		private string beginAttachField;
		private string endAttachField;
		private string crossingBondsField;
		private string doublePositionField;
		private string bondSpacingField;
		private string bondSpacingAbsField;
		private string hashSpacingField;
		private string lineWidthField;
		private string boldWidthField;
		private string marginWidthField;
		public b() {
			this.displayField = "Solid";
			this.display2Field = "Solid";
			this.connectivityField = bConnectivity.Unspecified;
		}
		[XmlElement("objecttag", typeof(objecttag))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string Z { get { return this.zField; } set { this.zField = value; } }
		[XmlAttribute]
		public string B { get { return this.bField; } set { this.bField = value; } }
		[XmlAttribute]
		public string E { get { return this.eField; } set { this.eField = value; } }
		[XmlAttribute]
		public string color { get { return this.colorField; } set { this.colorField = value; } }
		[XmlAttribute]
		public string fgRGBA { get { return this.fgRGBAField; } set { this.fgRGBAField = value; } }
		[XmlAttribute]
		public string Order { get { return this.orderField; } set { this.orderField = value; } }
		[DefaultValue("Solid")]
		[XmlAttribute]
		public string Display { get { return this.displayField; } set { this.displayField = value; } }
		[DefaultValue("Solid")]
		[XmlAttribute]
		public string Display2 { get { return this.display2Field; } set { this.display2Field = value; } }
		[DefaultValue(bConnectivity.Unspecified)]
		[XmlAttribute]
		public bConnectivity Connectivity { get { return this.connectivityField; } set { this.connectivityField = value; } }
		[XmlAttribute]
		public string BeginAttach { get { return this.beginAttachField; } set { this.beginAttachField = value; } }
		[XmlAttribute]
		public string EndAttach { get { return this.endAttachField; } set { this.endAttachField = value; } }
		[XmlAttribute]
		public string CrossingBonds { get { return this.crossingBondsField; } set { this.crossingBondsField = value; } }
		[XmlAttribute]
		public string DoublePosition { get { return this.doublePositionField; } set { this.doublePositionField = value; } }
		[XmlAttribute]
		public string BondSpacing { get { return this.bondSpacingField; } set { this.bondSpacingField = value; } }
		[XmlAttribute]
		public string BondSpacingAbs { get { return this.bondSpacingAbsField; } set { this.bondSpacingAbsField = value; } }
		[XmlAttribute]
		public string HashSpacing { get { return this.hashSpacingField; } set { this.hashSpacingField = value; } }
		[XmlAttribute]
		public string LineWidth { get { return this.lineWidthField; } set { this.lineWidthField = value; } }
		[XmlAttribute]
		public string BoldWidth { get { return this.boldWidthField; } set { this.boldWidthField = value; } }
		[XmlAttribute]
		public string MarginWidth { get { return this.marginWidthField; } set { this.marginWidthField = value; } }
	}
}
