/*
 * Shared base for processors of oval-shaped CDXML elements. Configure reads the line and bold
 * widths and the orbital type from the element and parses the element's points into OvalPoints.
 * Helpers turn an ellipse's bounding box into a System.Drawing region.
 */
using System;
using System.Collections.Generic;
using translator.utils;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.gradients;
using translator.graphics.shapes.transformations;

namespace translator.processors.cdxml {
    public abstract class CommonCircleProcessor<E> : DrawingElementProcessor<E> where E : Environment {
        protected string ovalType;
        public string OvalType {
            get { return ovalType; }
            set { this.ovalType = value; }
        }

        protected string orbitalType;

        List<Point> ovalPoints = new List<Point>();
        public List<Point> OvalPoints {
            get { return ovalPoints; }
            set { this.ovalPoints = value; }
        }

        /// <summary>
        /// Reads the OvalType attribute only on first access and caches it; Cleanup resets the
        /// field so the next element reads it again.
        /// </summary>
        protected override string TypeString {
            get {
                if (ovalType == null) {
                    OvalType = Element.GetAttribute("OvalType");
                }
                return ovalType;
            }
        }

        public CommonCircleProcessor() {
        }

        protected override void Cleanup() {
            ovalPoints = null;
            ovalType = null;
            orbitalType = null;
            myEnvironment = default(E);
            base.Cleanup();
        }

        /// <see cref="TranslationUnit.Configure()"/>
        protected override void Configure() {
            base.Configure();

            ParsedElement currentClassElement = Element;
            CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;

            // Each width falls back to the environment's value when the element has no attribute
            // of its own.
            if (currentClassElement.HasAttribute("LineWidth")) {
                LineWidth = Double.Parse(currentClassElement.GetAttribute("LineWidth"));
            } else {
                LineWidth = cdxmlEnvironment.LineWidth;
            }
            if (currentClassElement.HasAttribute("BoldWidth")) {
                BoldWidth = Double.Parse(currentClassElement.GetAttribute("BoldWidth"));
            } else {
                BoldWidth = cdxmlEnvironment.BoldWidth;
            }

            // orbitalType stays null when the attribute is absent, and the oval processor tests
            // that null to decide whether an unfilled orbital gets a background fill.
            if (currentClassElement.HasAttribute("OrbitalType")) {
                orbitalType = currentClassElement.GetAttribute("OrbitalType");
            }

            if (cdxmlEnvironment != null) {
                ovalPoints = CDXMLProcessor<E>.ParsePoints(SUBSTITUTED_BOUNDING_BOX, currentClassElement);
            }
        }

        protected System.Drawing.Region ConvertOvalToRegion(double x, double y, double radius) {
            return ConvertOvalToRegion(x, y, radius, radius);
        }

        /// <summary>
        /// x and y are the top-left corner of the bounding rectangle, and the two size values go to
        /// AddEllipse as its width and height, so the region covers the ellipse inscribed in that
        /// rectangle.
        /// </summary>
        protected System.Drawing.Region ConvertOvalToRegion(double x, double y, double radiusX, double radiusY) {
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddEllipse((float)x, (float)y, (float)radiusX, (float)radiusY);
            return new System.Drawing.Region(gp);
        }
    }
}
