using System;
using System.Xml.Serialization;

namespace translator.cdxml.dom
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class tlcspot
    {
        private object[] itemsField;
        private string idField;
        private string visibleField;
        private string colorField;
        private string fgRGBAField;
        private string bgRGBAField;
        private string widthField;
        private string heightField;
        private string tailField;
        private string rfField;
        private string showRfField;
        private string curveTypeField;
        private string zField;

        public tlcspot()
        {
            this.visibleField = "yes";
            this.showRfField = "no";
        }

        [System.Xml.Serialization.XmlElement("objecttag", typeof(objecttag))]
        [System.Xml.Serialization.XmlElement("annotation", typeof(annotation))]
        [System.Xml.Serialization.XmlElement("embeddedobject", typeof(embeddedobject))]
        public object[] Items
        {
            get { return this.itemsField; }
            set { this.itemsField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Visible
        {
            get { return this.visibleField; }
            set { this.visibleField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string color
        {
            get { return this.colorField; }
            set { this.colorField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string fgRGBA
        {
            get { return this.fgRGBAField; }
            set { this.fgRGBAField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string bgRGBA
        {
            get { return this.bgRGBAField; }
            set { this.bgRGBAField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Width
        {
            get { return this.widthField; }
            set { this.widthField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Height
        {
            get { return this.heightField; }
            set { this.heightField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Tail
        {
            get { return this.tailField; }
            set { this.tailField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Rf
        {
            get { return this.rfField; }
            set { this.rfField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string ShowRf
        {
            get { return this.showRfField; }
            set { this.showRfField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string CurveType
        {
            get { return this.curveTypeField; }
            set { this.curveTypeField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Z
        {
            get { return this.zField; }
            set { this.zField = value; }
        }
    }
}
