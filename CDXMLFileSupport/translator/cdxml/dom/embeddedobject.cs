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
	public class embeddedobject {
		private object[] itemsField;
		private string idField;
		private string supersededByField;
		private string colorField;
		private string fgRGBAField;
		private string bgRGBAField;
		private string zField;
		private string boundingBoxField;
		private string rotationAngleField;
		private string editionField;
		private string editionAliasField;
		private string macPICTField;
		private string windowsMetafileField;
		private string oLEObjectField;
		private string enhancedMetafileField;
		private string compressedWindowsMetafileField;
		private string compressedOLEObjectField;
		private string compressedEnhancedMetafileField;
		private string uncompressedWindowsMetafileSizeField;
		private string uncompressedOLEObjectSizeField;
		private string uncompressedEnhancedMetafileSizeField;
		private string gIFField;
		private string tIFFField;
		private string pNGField;
		private string jPEGField;
		private string bMPField;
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
		public string Z {
			get {
				return this.zField;
			}
			set {
				this.zField = value;
			}
		}
		[XmlAttribute]
		public string BoundingBox {
			get {
				return this.boundingBoxField;
			}
			set {
				this.boundingBoxField = value;
			}
		}
		[XmlAttribute]
		public string RotationAngle {
			get {
				return this.rotationAngleField;
			}
			set {
				this.rotationAngleField = value;
			}
		}
		[XmlAttribute]
		public string Edition {
			get {
				return this.editionField;
			}
			set {
				this.editionField = value;
			}
		}
		[XmlAttribute]
		public string EditionAlias {
			get {
				return this.editionAliasField;
			}
			set {
				this.editionAliasField = value;
			}
		}
		[XmlAttribute]
		public string MacPICT {
			get {
				return this.macPICTField;
			}
			set {
				this.macPICTField = value;
			}
		}
		[XmlAttribute]
		public string WindowsMetafile {
			get {
				return this.windowsMetafileField;
			}
			set {
				this.windowsMetafileField = value;
			}
		}
		[XmlAttribute]
		public string OLEObject {
			get {
				return this.oLEObjectField;
			}
			set {
				this.oLEObjectField = value;
			}
		}
		[XmlAttribute]
		public string EnhancedMetafile {
			get {
				return this.enhancedMetafileField;
			}
			set {
				this.enhancedMetafileField = value;
			}
		}
		[XmlAttribute]
		public string CompressedWindowsMetafile {
			get {
				return this.compressedWindowsMetafileField;
			}
			set {
				this.compressedWindowsMetafileField = value;
			}
		}
		[XmlAttribute]
		public string CompressedOLEObject {
			get {
				return this.compressedOLEObjectField;
			}
			set {
				this.compressedOLEObjectField = value;
			}
		}
		[XmlAttribute]
		public string CompressedEnhancedMetafile {
			get {
				return this.compressedEnhancedMetafileField;
			}
			set {
				this.compressedEnhancedMetafileField = value;
			}
		}
		[XmlAttribute]
		public string UncompressedWindowsMetafileSize {
			get {
				return this.uncompressedWindowsMetafileSizeField;
			}
			set {
				this.uncompressedWindowsMetafileSizeField = value;
			}
		}
		[XmlAttribute]
		public string UncompressedOLEObjectSize {
			get {
				return this.uncompressedOLEObjectSizeField;
			}
			set {
				this.uncompressedOLEObjectSizeField = value;
			}
		}
		[XmlAttribute]
		public string UncompressedEnhancedMetafileSize {
			get {
				return this.uncompressedEnhancedMetafileSizeField;
			}
			set {
				this.uncompressedEnhancedMetafileSizeField = value;
			}
		}
		[XmlAttribute]
		public string GIF {
			get {
				return this.gIFField;
			}
			set {
				this.gIFField = value;
			}
		}
		[XmlAttribute]
		public string TIFF {
			get {
				return this.tIFFField;
			}
			set {
				this.tIFFField = value;
			}
		}
		[XmlAttribute]
		public string PNG {
			get {
				return this.pNGField;
			}
			set {
				this.pNGField = value;
			}
		}
		[XmlAttribute]
		public string JPEG {
			get {
				return this.jPEGField;
			}
			set {
				this.jPEGField = value;
			}
		}
		[XmlAttribute]
		public string BMP {
			get {
				return this.bMPField;
			}
			set {
				this.bMPField = value;
			}
		}
	}
}
