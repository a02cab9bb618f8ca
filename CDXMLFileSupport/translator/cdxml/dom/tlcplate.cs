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
	public class tlcplate {
		private object[] itemsField;
		private string idField;
		private string zField;
		private string colorField;
		private string fgRGBAField;
		private string boundingBoxField;
		private string topLeftField;
		private string topRightField;
		private string bottomRightField;
		private string bottomLeftField;
		private string originFractionField;
		private string solventFrontFractionField;
		private string showBordersField;
		private string showOriginField;
		private string showSideTicksField;
		private string showSolventFrontField;
		private string transparentField;
		private string lineWidthField;
		private string boldWidthField;
		private string hashSpacingField;
		[XmlElement("tlclane", typeof(tlclane))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string Z { get { return this.zField; } set { this.zField = value; } }
		[XmlAttribute]
		public string color { get { return this.colorField; } set { this.colorField = value; } }
		[XmlAttribute]
		public string fgRGBA { get { return this.fgRGBAField; } set { this.fgRGBAField = value; } }
		[XmlAttribute]
		public string BoundingBox { get { return this.boundingBoxField; } set { this.boundingBoxField = value; } }
		[XmlAttribute]
		public string TopLeft { get { return this.topLeftField; } set { this.topLeftField = value; } }
		[XmlAttribute]
		public string TopRight { get { return this.topRightField; } set { this.topRightField = value; } }
		[XmlAttribute]
		public string BottomRight { get { return this.bottomRightField; } set { this.bottomRightField = value; } }
		[XmlAttribute]
		public string BottomLeft { get { return this.bottomLeftField; } set { this.bottomLeftField = value; } }
		[XmlAttribute]
		public string OriginFraction { get { return this.originFractionField; } set { this.originFractionField = value; } }
		[XmlAttribute]
		public string SolventFrontFraction { get { return this.solventFrontFractionField; } set { this.solventFrontFractionField = value; } }
		[XmlAttribute]
		public string ShowBorders { get { return this.showBordersField; } set { this.showBordersField = value; } }
		[XmlAttribute]
		public string ShowOrigin { get { return this.showOriginField; } set { this.showOriginField = value; } }
		[XmlAttribute]
		public string ShowSideTicks { get { return this.showSideTicksField; } set { this.showSideTicksField = value; } }
		[XmlAttribute]
		public string ShowSolventFront { get { return this.showSolventFrontField; } set { this.showSolventFrontField = value; } }
		[XmlAttribute]
		public string Transparent { get { return this.transparentField; } set { this.transparentField = value; } }
		[XmlAttribute]
		public string LineWidth { get { return this.lineWidthField; } set { this.lineWidthField = value; } }
		[XmlAttribute]
		public string BoldWidth { get { return this.boldWidthField; } set { this.boldWidthField = value; } }
		[XmlAttribute]
		public string HashSpacing { get { return this.hashSpacingField; } set { this.hashSpacingField = value; } }
	}
}
