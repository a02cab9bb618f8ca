using System;
using System.Collections.Generic;
using translator.cdxml;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.graphics.gradients;

namespace translator.processors.cdxml
{
	public class CircleProcessor<E> : CommonCircleProcessor<E>
        where E : translator.Environment
    {   
        private const int TOP_LEFT_CORNER = 0;
        private const int BOTTOM_RIGHT_CORNER = 1;

        // Grosor de los trazos auxiliares que crean el efecto de sombra.
        private static readonly double SHADOW_STROKE_WIDTH = 0.07;

        public CircleProcessor() : base() { }

        // En los objetos tipo circle, el BoundingBox no se aplica y hay que calcular el punto que limita el eje mayor mediante la propiedad majorAxisEnd.
        // Y el punto que limita el eje menor mediante este método.
        // En principio, el eje menor será perpendicular al eje mayor.
        protected Point CalculateMinorAxisEnd()
        {
            Point result;

            // BoundingBox holds two corners. The result is the bottom-right corner plus the full
            // diagonal turned a quarter turn. Example: corners (0,0) and (4,2) give diagonal
            // (-4,-2), turned (2,-4), result (6,-2).
            List<Point> boundingBoxPoints = ParsePoints(BoundingBox, Element);
            Point topLeftCorner = boundingBoxPoints[TOP_LEFT_CORNER];
            Point bottomRightCorner = boundingBoxPoints[BOTTOM_RIGHT_CORNER];
            Point orientationAxis = topLeftCorner.Subtract(bottomRightCorner);
            Vector dir = new Vector(-orientationAxis.Y, orientationAxis.X);
            result = new Point(dir.X, dir.Y);            
            result = result.Add(bottomRightCorner);;

            return result;
        }
        
        // Procesa la forma Oval, haciendo el apaño de calcular el minorAxisEnd.
        protected override void Process()
        {
            CDXMLEnvironment environment = (CDXMLEnvironment)(object)Environment;
            IShapeBuilderConfiguration result = null;
            CircleConfiguration circle = null;
            IShapeBuilderConfiguration result1 = null;
            IShapeBuilderConfiguration result2 = null;
            IShapeBuilderConfiguration result3 = null;

            // Si el BoundingBox está definido, hay que calcular el punto que limita el eje menor. Haciendo un apaño realizado expresamente
            // para el proceso de CircleProcessor
            if (minorAxisEnd == null && BoundingBox != null)
            {
                // An explicit minorAxisEnd is kept; it is only derived when missing.
                minorAxisEnd = CalculateMinorAxisEnd();
            }
			
            // Se haya la anchura, altura y ángulo de giro de la elipse
            double majorAxis, minorAxis;

            majorAxis = GeometricOperations.Distance(majorAxisEnd, center);
            minorAxis = GeometricOperations.Distance(minorAxisEnd, center);
            
            // Hay que dejar un hueco equivalente a la mitad del grosor de la línea 
            // de manera que la figura trazada se redondee hasta sus puntos majorAxisEnd y minorAxisEnd.
            double drawMajorAxis;
            double drawMinorAxis;

            // A solid outline is pulled in by half its stroke, so its outer edge meets the axis
            // ends. Example: major axis 20 and Width 2 draw at 19. A dashed outline is drawn on
            // the axis itself.
            if (!Dashed)
            {
                drawMajorAxis = majorAxis - Width / 2;
                drawMinorAxis = minorAxis - Width / 2;
            }
            else
            {
                drawMajorAxis = majorAxis;
                drawMinorAxis = minorAxis;
            }

            // The full sizes are used for the shadow ovals. The inset sizes are used for placement
            // and for the drawn circle.
            double width = majorAxis * 2;
            double height = minorAxis * 2;

            double drawWidth = drawMajorAxis * 2;
            double drawHeight = drawMinorAxis * 2;

            // Calculamos el ángulo entre el eje mayor y la horizontal
            double angle = GeometricOperations.Angle(majorAxisEnd.X, majorAxisEnd.Y,
                center.X, center.Y);

            // Calculamos el ángulo entre el eje menor y la horizontal
            double angle2 = GeometricOperations.Angle(minorAxisEnd.X, minorAxisEnd.Y,
                center.X, center.Y);

            // En caso de que el círculo sea faded, se añade primero un círculo relleno con el color difuminado.
            if (Faded)
            {
                // Ecuación de la primera elipse
                CircleConfiguration circle1 = new CircleConfiguration(center, drawMajorAxis);

                circle1.FillColor = FadedColor;
                circle1.IsFill = true;
                          
                result1 = circle1;
            }

            if (Shadowed)
            {
                // Apertura del haz de luz procedente de la fuente artificial de luz (situada en la parte superior izquierda del objeto)
                double lightBeamAperture = Math.Sqrt(Math.Pow(ShadowSize, 2) + Math.Pow(ShadowSize, 2)) * LineWidth;

                // Coordenadas del punto de fuga del foco y, a su vez, centro del haz de luz
                Point darkObject = GeometricOperations.Offset(center, Math.PI, drawWidth / 2);
                // The shadow reference point moves left by half the inset width and along the
                // second direction by half the inset height. It is then pushed away from the
                // centre by three quarters of this.width, the field, not the local width.
                darkObject = GeometricOperations.Offset(darkObject, Math.PI / 2, -drawHeight / 2);
                darkObject = GeometricOperations.Offset(darkObject,
                    GeometricOperations.Angle(center, darkObject), this.width * 3/4);

                //Se calcula el ángulo medio entre el eje mayor de la elipse y el eje menor.
                double averageAngle = angle2 + (angle - angle2) / 2;

                // En caso de que el punto que se halla obtenido sea el que apunte a la parte exterior 
                // de la elipse respecto al centro, se invierte dicho punto.    
              
                Point averagePoint = GeometricOperations.Offset(center, averageAngle,
                        GeometricOperations.Distance(center, majorAxisEnd) / 2);

                // When the half-angle point falls outside the triangle of the two axis ends and
                // the centre, the direction is turned half a turn so it points between the axes.
                bool isInside = GeometricOperations.IsInsideTriangle(minorAxisEnd, center, majorAxisEnd, averagePoint);

                if (!isInside)
                {
                    averageAngle += Math.PI;
                }

                // The sign of this sine shows which way the minor axis lies from the major one;
                // one orientation adds a quarter turn.
                if (Math.Sin(angle - angle2) > 0)
                {
                    averageAngle += Math.PI / 2;
                }

                // Cálculo del punto de fuga en sentido opuesto al del haz de luz.
                Point centerLight = GeometricOperations.Offset(darkObject, averageAngle, lightBeamAperture - this.width * 3/2);


                // Se convierten las elipses mediante las regiones y los spline.
                System.Drawing.Region elipse1 = ConvertOvalToRegion(centerLight.X, centerLight.Y, width, height);

                // GraphicsPath.AddEllipse takes the top-left corner of a bounding rectangle and
                // its full width and height. So both points are corners, and width and height are
                // full sizes.
                System.Drawing.Region elipse2 = ConvertOvalToRegion(darkObject.X, darkObject.Y, width, height);

                // Removing the second oval leaves a crescent of the first, and that crescent is
                // filled as the shadow.
                elipse1.Exclude(elipse2);
                List<SegmentConfiguration> segments = environment.CreateConfigurationFromRegionObtainingCubicCurves(elipse1);

                SplineConfiguration shadow1 = new SplineConfiguration(segments); ;
                shadow1.Color = translator.graphics.Color.FadeRGB(Color, CDXMLEnvironment.Instance.ShadowRatio);
                shadow1.IsFill = true;
                shadow1.StrokeWidth = SHADOW_STROKE_WIDTH;

                result2= shadow1;
            }

            // Ecuación de la elipse
            circle = new CircleConfiguration(center, drawMajorAxis);
            // The outline is a true circle of radius drawMajorAxis. The minor axis only affects
            // the shadow.
            circle.Id = Element.Id;
            circle.Color = Color;
            circle.StrokeWidth = Width;
            circle.IsFill = Filled;
            circle.IsDashed = Dashed;

            if (Shaded)
            {
                circle.IsShaded = Shaded;
                circle.ConfigurationGradient = (Gradient)RadialGradient.GetOvalGradient(Element.Id, Color);
            }

            circle.IsShaded = Shaded;

            circle.DashLength = hashSpacing;

            // An orbital outline with no fill, shading or fade is filled with the background
            // colour. This requires the environment to have a background colour element;
            // ConvertColor is given it directly.
            if (orbitalType != null && !Filled && !Shaded && !Faded)
            {
                circle.IsFill = true;
                circle.FillColor = ConvertColor(environment.BackgroundColor);
            }

            result3 = circle;

           
			// Shapes are added in the order faded fill, shadow, outline; any that were not built
			// are skipped.
			ICollection<IShapeBuilderConfiguration> shapes = new List<IShapeBuilderConfiguration>();
			if(result1 != null)
			{
				shapes.Add((IShapeBuilderConfiguration)result1);
			}
			if(result2 != null)
            {
                shapes.Add(result2);
            }
            if(result3 != null)
            {
				shapes.Add(result3);
            }
           
            result = new CompositeShapeConfiguration("Oval", shapes);
            ((CompositeShapeConfiguration)result).ZOrder = ZOrder;

            ResultingConfiguration = result;
        }
    }
}
