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
	public class curve {
		private string idField;
		private string zField;
		private string colorField;
		private string fgRGBAField;
		private string curvePointsField;
		private string curveTypeField;
		private string closedField;
		private string lineTypeField;
		private string fillTypeField;
		private string fadePercentField;
		private string curveSpacingField;
		private string arrowheadTypeField;
		private string arrowheadHeadField;
		private string arrowheadTailField;
		private string hashSpacingField;
		private string lineWidthField;
		private string boldWidthField;
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string Z { get { return this.zField; } set { this.zField = value; } }
		[XmlAttribute]
		public string color { get { return this.colorField; } set { this.colorField = value; } }
		[XmlAttribute]
		public string fgRGBA { get { return this.fgRGBAField; } set { this.fgRGBAField = value; } }
		[XmlAttribute]
		public string CurvePoints { get { return this.curvePointsField; } set { this.curvePointsField = value; } }
		[XmlAttribute]
		public string CurveType { get { return this.curveTypeField; } set { this.curveTypeField = value; } }
		[XmlAttribute]
		public string Closed { get { return this.closedField; } set { this.closedField = value; } }
		[XmlAttribute]
		public string LineType { get { return this.lineTypeField; } set { this.lineTypeField = value; } }
		[XmlAttribute]
		public string FillType { get { return this.fillTypeField; } set { this.fillTypeField = value; } }
		[XmlAttribute]
		public string FadePercent { get { return this.fadePercentField; } set { this.fadePercentField = value; } }
		[XmlAttribute]
		public string CurveSpacing { get { return this.curveSpacingField; } set { this.curveSpacingField = value; } }
		[XmlAttribute]
		public string ArrowheadType { get { return this.arrowheadTypeField; } set { this.arrowheadTypeField = value; } }
		[XmlAttribute]
		public string ArrowheadHead { get { return this.arrowheadHeadField; } set { this.arrowheadHeadField = value; } }
		[XmlAttribute]
		public string ArrowheadTail { get { return this.arrowheadTailField; } set { this.arrowheadTailField = value; } }
		[XmlAttribute]
		public string HashSpacing { get { return this.hashSpacingField; } set { this.hashSpacingField = value; } }
		[XmlAttribute]
		public string LineWidth { get { return this.lineWidthField; } set { this.lineWidthField = value; } }
		[XmlAttribute]
		public string BoldWidth { get { return this.boldWidthField; } set { this.boldWidthField = value; } }
	}
}
