using System;
using System.Xml.Serialization;

namespace translator.cdxml.dom
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public class templategrid
    {
        private string extentField;
        private string paneHeightField;
        private string numRowsField;
        private string numColumnsField;

        public templategrid()
        {
        }

        [System.Xml.Serialization.XmlAttribute]
        public string extent
        {
            get { return this.extentField; }
            set { this.extentField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string PaneHeight
        {
            get { return this.paneHeightField; }
            set { this.paneHeightField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string NumRows
        {
            get { return this.numRowsField; }
            set { this.numRowsField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string NumColumns
        {
            get { return this.numColumnsField; }
            set { this.numColumnsField = value; }
        }
    }
}
