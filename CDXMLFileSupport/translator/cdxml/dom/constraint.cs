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
	public class constraint {
		private object[] itemsField;
		private string idField;
		private string supersededByField;
		private string colorField;
		private string fgRGBAField;
		private string bgRGBAField;
		private string hashSpacingField;
		private string nameField;
		private string lineWidthField;
		private string constraintTypeField;
		private string constraintMinField;
		private string constraintMaxField;
		private string ignoreUnconnectedAtomsField;
		private string dihedralIsChiralField;
		private string pointIsDirectedField;
		private string basisObjectsField;
		private string zField;

		public constraint() {
			this.constraintTypeField = "Unknown";
			this.ignoreUnconnectedAtomsField = "no";
			this.dihedralIsChiralField = "no";
			this.pointIsDirectedField = "no";
		}
		[XmlElement("annotation", typeof(annotation))]
		[XmlElement("objecttag", typeof(objecttag))]
		public object[] Items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}
		[XmlAttribute]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		[XmlAttribute]
		public string SupersededBy {
			get {
				return this.supersededByField;
			}
			set {
				this.supersededByField = value;
			}
		}
		[XmlAttribute]
		public string color {
			get {
				return this.colorField;
			}
			set {
				this.colorField = value;
			}
		}
		[XmlAttribute]
		public string fgRGBA {
			get {
				return this.fgRGBAField;
			}
			set {
				this.fgRGBAField = value;
			}
		}
		[XmlAttribute]
		public string bgRGBA {
			get {
				return this.bgRGBAField;
			}
			set {
				this.bgRGBAField = value;
			}
		}
		[XmlAttribute]
		public string HashSpacing {
			get {
				return this.hashSpacingField;
			}
			set {
				this.hashSpacingField = value;
			}
		}
		[XmlAttribute]
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		[XmlAttribute]
		public string LineWidth {
			get {
				return this.lineWidthField;
			}
			set {
				this.lineWidthField = value;
			}
		}
		[XmlAttribute]
		public string ConstraintType {
			get {
				return this.constraintTypeField;
			}
			set {
				this.constraintTypeField = value;
			}
		}
		[XmlAttribute]
		public string ConstraintMin {
			get {
				return this.constraintMinField;
			}
			set {
				this.constraintMinField = value;
			}
		}
		[XmlAttribute]
		public string ConstraintMax {
			get {
				return this.constraintMaxField;
			}
			set {
				this.constraintMaxField = value;
			}
		}
		[XmlAttribute]
		public string IgnoreUnconnectedAtoms {
			get {
				return this.ignoreUnconnectedAtomsField;
			}
			set {
				this.ignoreUnconnectedAtomsField = value;
			}
		}
		[XmlAttribute]
		public string DihedralIsChiral {
			get {
				return this.dihedralIsChiralField;
			}
			set {
				this.dihedralIsChiralField = value;
			}
		}
		[XmlAttribute]
		public string PointIsDirected {
			get {
				return this.pointIsDirectedField;
			}
			set {
				this.pointIsDirectedField = value;
			}
		}
		[XmlAttribute]
		public string BasisObjects {
			get {
				return this.basisObjectsField;
			}
			set {
				this.basisObjectsField = value;
			}
		}
		[XmlAttribute]
		public string Z {
			get {
				return this.zField;
			}
			set {
				this.zField = value;
			}
		}
	}
}
