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
	public class plasmidregion {
		private string idField;
		private string colorField;
		private string fgRGBAField;
		private string boundingBoxField;
		private string regionStartField;
		private string regionEndField;
		private string regionOffsetField;
		private string fillTypeField;
		private string lineTypeField;
		private string fadePercentField;
		private string headSizeField;
		private string angularSizeField;
		private string arrowheadHeadField;
		private string arrowheadTailField;
		private string arrowheadCenterSizeField;
		private string arrowheadWidthField;
		private string arrowShaftSpacingField;
		private string head3DField;
		private string tail3DField;
		private string center3DField;
		private string majorAxisEnd3DField;
		private string minorAxisEnd3DField;
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string color { get { return this.colorField; } set { this.colorField = value; } }
		[XmlAttribute]
		public string fgRGBA { get { return this.fgRGBAField; } set { this.fgRGBAField = value; } }
		[XmlAttribute]
		public string BoundingBox { get { return this.boundingBoxField; } set { this.boundingBoxField = value; } }
		[XmlAttribute]
		public string RegionStart { get { return this.regionStartField; } set { this.regionStartField = value; } }
		[XmlAttribute]
		public string RegionEnd { get { return this.regionEndField; } set { this.regionEndField = value; } }
		[XmlAttribute]
		public string RegionOffset { get { return this.regionOffsetField; } set { this.regionOffsetField = value; } }
		[XmlAttribute]
		public string FillType { get { return this.fillTypeField; } set { this.fillTypeField = value; } }
		[XmlAttribute]
		public string LineType { get { return this.lineTypeField; } set { this.lineTypeField = value; } }
		[XmlAttribute]
		public string FadePercent { get { return this.fadePercentField; } set { this.fadePercentField = value; } }
		[XmlAttribute]
		public string HeadSize { get { return this.headSizeField; } set { this.headSizeField = value; } }
		[XmlAttribute]
		public string AngularSize { get { return this.angularSizeField; } set { this.angularSizeField = value; } }
		[XmlAttribute]
		public string ArrowheadHead { get { return this.arrowheadHeadField; } set { this.arrowheadHeadField = value; } }
		[XmlAttribute]
		public string ArrowheadTail { get { return this.arrowheadTailField; } set { this.arrowheadTailField = value; } }
		[XmlAttribute]
		public string ArrowheadCenterSize { get { return this.arrowheadCenterSizeField; } set { this.arrowheadCenterSizeField = value; } }
		[XmlAttribute]
		public string ArrowheadWidth { get { return this.arrowheadWidthField; } set { this.arrowheadWidthField = value; } }
		[XmlAttribute]
		public string ArrowShaftSpacing { get { return this.arrowShaftSpacingField; } set { this.arrowShaftSpacingField = value; } }
		[XmlAttribute]
		public string Head3D { get { return this.head3DField; } set { this.head3DField = value; } }
		[XmlAttribute]
		public string Tail3D { get { return this.tail3DField; } set { this.tail3DField = value; } }
		[XmlAttribute]
		public string Center3D { get { return this.center3DField; } set { this.center3DField = value; } }
		[XmlAttribute]
		public string MajorAxisEnd3D { get { return this.majorAxisEnd3DField; } set { this.majorAxisEnd3DField = value; } }
		[XmlAttribute]
		public string MinorAxisEnd3D { get { return this.minorAxisEnd3DField; } set { this.minorAxisEnd3DField = value; } }
	}
}
