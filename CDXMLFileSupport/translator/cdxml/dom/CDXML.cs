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
	public class CDXML {
		private fonttable fonttableField;
		private colortable colortableField;
		private page[] pageField;
		private string boundingBoxField;
		private string nameField;
		private string bondLengthField;
		private string bondSpacingField;
		private string lineWidthField;
		private string boldWidthField;
		private string hashSpacingField;
		private string marginWidthField;
		private string labelFontField;
		private string labelSizeField;
		private string labelFaceField;
		private string captionFontField;
		private string captionSizeField;
		[XmlElement("fonttable")]
		public fonttable fonttable { get { return this.fonttableField; } set { this.fonttableField = value; } }
		[XmlElement("colortable")]
		public colortable colortable { get { return this.colortableField; } set { this.colortableField = value; } }
		[XmlElement("page")]
		public page[] page { get { return this.pageField; } set { this.pageField = value; } }
		[XmlAttribute]
		public string BoundingBox { get { return this.boundingBoxField; } set { this.boundingBoxField = value; } }
		[XmlAttribute]
		public string Name { get { return this.nameField; } set { this.nameField = value; } }
		[XmlAttribute]
		public string BondLength { get { return this.bondLengthField; } set { this.bondLengthField = value; } }
		[XmlAttribute]
		public string BondSpacing { get { return this.bondSpacingField; } set { this.bondSpacingField = value; } }
		[XmlAttribute]
		public string LineWidth { get { return this.lineWidthField; } set { this.lineWidthField = value; } }
		[XmlAttribute]
		public string BoldWidth { get { return this.boldWidthField; } set { this.boldWidthField = value; } }
		[XmlAttribute]
		public string HashSpacing { get { return this.hashSpacingField; } set { this.hashSpacingField = value; } }
		[XmlAttribute]
		public string MarginWidth { get { return this.marginWidthField; } set { this.marginWidthField = value; } }
		[XmlAttribute]
		public string LabelFont { get { return this.labelFontField; } set { this.labelFontField = value; } }
		[XmlAttribute]
		public string LabelSize { get { return this.labelSizeField; } set { this.labelSizeField = value; } }
		[XmlAttribute]
		public string LabelFace { get { return this.labelFaceField; } set { this.labelFaceField = value; } }
		[XmlAttribute]
		public string CaptionFont { get { return this.captionFontField; } set { this.captionFontField = value; } }
		[XmlAttribute]
		public string CaptionSize { get { return this.captionSizeField; } set { this.captionSizeField = value; } }
	}
}
