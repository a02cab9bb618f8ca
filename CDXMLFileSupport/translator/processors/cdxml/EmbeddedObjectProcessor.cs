/*
 * Turns an embedded-object element into an image placement. The corner, size, rotation and center
 * come from its two bounding-box points, and the image bytes are re-encoded as Base64. Process
 * handles an element directly, computing the angle and center from the box. The protected overload
 * instead takes the angle, center and a base z-order from its caller. Both paths fill the same
 * fields through SetAttributes and then build the result in the private GetImageConfiguration, so
 * these fields are shared state between calls until Cleanup resets them.
 */
using System;
using System.Collections.Generic;
using translator;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.processors.cdxml
{
    public class EmbeddedObjectProcessor<E> : GraphicProcessor<E>
        where E : translator.Environment
    {
        private ParsedElement imageElement;
        private string imageName;
        private string imageBytes;
        private string imageBoundingBox;
        private double imageAngle;
        internal double imageWidth;
        internal double imageHeight;
        private Point imageCenterPoint;

        private List<Point> boundingBoxPoints = null;

        public EmbeddedObjectProcessor() : base()
        {
            
        }

        protected override void Process()
        {
            imageElement = Element;

            if (imageElement.HasAttribute("BoundingBox"))
            {
                imageBoundingBox = imageElement.GetAttribute("BoundingBox");
                
                SetAttributes();

                // The target point shares the first corner's Y value, so the angle reflects only
                // whether the second corner lies left or right of the first.
                imageAngle = GeometricOperations.Angle(boundingBoxPoints[0].X, boundingBoxPoints[0].Y, boundingBoxPoints[1].X, boundingBoxPoints[0].Y);

                // The center is found by moving half the height at right angles to the image
                // angle, then half the width along it.
                imageCenterPoint = GeometricOperations.Offset(boundingBoxPoints[0], imageAngle + (Math.PI / 2), imageHeight / 2);
                imageCenterPoint = GeometricOperations.Offset(imageCenterPoint, imageAngle, imageWidth / 2);

                ResultingConfiguration = GetImageConfiguration(imageElement);
            }
        }

        /// <summary>
        /// Unlike Process, this overload adds baseZOrder to the element's own z-order, and uses the
        /// given angle and center instead of deriving them from the box.
        /// </summary>
        protected virtual ImageConfiguration GetImageConfiguration(ParsedElement parsedEmbeddedObject, double angle, Point imageCenter, int baseZOrder) 
        {
            zOrder = parsedEmbeddedObject.ZOrder;
            zOrder += baseZOrder;
            imageElement = parsedEmbeddedObject;
            imageBoundingBox = imageElement.GetAttribute("BoundingBox");
            imageCenterPoint = imageCenter;
            imageAngle = angle;
            // SetAttributes leaves the angle and center untouched, so the values assigned just
            // above survive into the result.
            SetAttributes();
            return GetImageConfiguration(parsedEmbeddedObject);
        }

        private void SetAttributes()
        {
            imageName = imageElement.GetAttribute("ImageName");
            imageBytes = imageElement.GetAttribute("ImageBytes");
            // The first parsed point is the corner; only the X of the second point sets the width
            // and only its Y sets the height. Example: corners (10, 20) and (50, 80) give width 40
            // and height 60.
            boundingBoxPoints = ParsePoints(imageBoundingBox, imageElement);

            imageWidth = GeometricOperations.Distance(boundingBoxPoints[0].X, boundingBoxPoints[0].Y, boundingBoxPoints[1].X, boundingBoxPoints[0].Y);
            imageHeight = GeometricOperations.Distance(boundingBoxPoints[0].X, boundingBoxPoints[0].Y, boundingBoxPoints[0].X, boundingBoxPoints[1].Y);
        }

        private ImageConfiguration GetImageConfiguration(ParsedElement parsedEmbeddedObject)
        {
            ImageConfiguration image = new ImageConfiguration();
            image.ImageName = imageName;
            image.ImageBytes = GetImageBytesConvertedToBase64();
            image.CornerPoint = boundingBoxPoints[0];
            image.Height = imageHeight;
            image.Width = imageWidth;
            image.ZOrder = zOrder;
            image.IsRotate = true;
            // The stored angle is in radians, and the image configuration receives it in degrees.
            image.RotationAngle = GeometricOperations.RadiansToDegrees(imageAngle);
            image.RotationCenter = imageCenterPoint;

            return image;
        }

        private string GetImageBytesConvertedToBase64() 
        {
            string convertedBytes;
            int stringLength = imageBytes.Length;
            byte[] bytes = null;
            int i;
            char singleChar;

            // Names not ending in ".emz" hold hex text, and each pair of digits becomes one byte.
            // The text needs an even number of digits, since Substring(i, 2) is read at every even
            // index.
            if (!imageName.EndsWith(".emz"))
            {
                bytes = new byte[stringLength / 2];
                for (i = 0; i < stringLength; i += 2)
                {
                    // Example: "4A0F" gives bytes 0x4A and 0x0F, which encode to Base64 "Sg8=".
                    bytes[i / 2] = Convert.ToByte(imageBytes.Substring(i, 2), 16);
                }
            }
            else
            {
                // For ".emz" names each character is one byte. Convert.ToByte(char) throws
                // OverflowException for any character code above 255.
                bytes = new byte[stringLength];
                i = 0;
                foreach (char c in imageBytes.ToCharArray())
                {
                    singleChar = c;
                    bytes[i] = Convert.ToByte(singleChar);
                    i++;
                }
            }

            convertedBytes = Convert.ToBase64String(bytes);

            return convertedBytes;
        }

        /// <summary>
        /// Clears the per-element box, angle, size, center and element before the base cleanup.
        /// </summary>
        protected override void Cleanup()
        {
            imageBoundingBox = null;
            imageAngle = 0;
            imageWidth = 0;
            imageHeight = 0;
            imageCenterPoint = null;
            imageElement = null;

            base.Cleanup();
        }
    }
}
