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
	public class page {
		private object[] itemsField;
		private string idField;
		private string boundingBoxField;
		private string boundsInParentField;
		private string widthPagesField;
		private string heightPagesField;
		private string pageOverlapField;
		[XmlElement("border", typeof(border))]
		[XmlElement("fragment", typeof(fragment))]
		[XmlElement("group", typeof(group))]
		[XmlElement("t", typeof(t))]
		[XmlElement("rlogic", typeof(rlogic))]
		[XmlElement("table", typeof(table))]
		[XmlElement("tlcplate", typeof(tlcplate))]
		[XmlElement("curve", typeof(curve))]
		[XmlElement("arrow", typeof(arrow))]
		[XmlElement("graphic", typeof(graphic))]
		[XmlElement("embeddedobject", typeof(embeddedobject))]
		[XmlElement("stoichiometrygrid", typeof(stoichiometrygrid))]
		[XmlElement("objecttag", typeof(objecttag))]
		[XmlElement("spectrum", typeof(spectrum))]
		[XmlElement("altgroup", typeof(altgroup))]
		[XmlElement("constraint", typeof(constraint))]
		[XmlElement("geometry", typeof(geometry))]
		[XmlElement("bioshape", typeof(bioshape))]
		[XmlElement("plasmidmap", typeof(plasmidmap))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string BoundingBox { get { return this.boundingBoxField; } set { this.boundingBoxField = value; } }
		[XmlAttribute]
		public string BoundsInParent { get { return this.boundsInParentField; } set { this.boundsInParentField = value; } }
		[XmlAttribute]
		public string WidthPages { get { return this.widthPagesField; } set { this.widthPagesField = value; } }
		[XmlAttribute]
		public string HeightPages { get { return this.heightPagesField; } set { this.heightPagesField = value; } }
		[XmlAttribute]
		public string PageOverlap { get { return this.pageOverlapField; } set { this.pageOverlapField = value; } }
	}
}
