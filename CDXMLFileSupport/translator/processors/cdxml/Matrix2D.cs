/*
 * Wraps a GDI+ Matrix. Each operation reads its six elements in the order m11, m12, m21, m22, dx,
 * dy, changes them, and replaces the wrapped matrix with a new one. Translate, Rotate and ScaleXY
 * also update the translation row, so their effect comes after the transform already held; SkewXY
 * leaves the translation unchanged. Points go in and come out as double but pass through float.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using translator.utils;
using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
    public class Matrix2D
    {
        #region Variables

        private System.Drawing.Drawing2D.Matrix transform;
        #endregion
        #region Properties
        /// <summary>
        /// The mutators edit this array and build a new Matrix from it.
        /// </summary>
        public float[] MatrixValues
        {
            get {
                float[] tMatrix = new float[6];
                tMatrix = transform.Elements;
                return tMatrix; }
        }
        /// <summary>
        /// Clones before inverting so this instance keeps its own matrix.
        /// </summary>
        public Matrix2D InverseMatrix
        {
            get {
                Matrix2D tMatrix = new Matrix2D(transform.Clone());
                tMatrix.transform.Invert();
                return tMatrix;
            }
        }
        public bool Identity
        {
            get { return transform.IsIdentity; }
        }
        #endregion
        #region Constructor
        public Matrix2D() : this(new System.Drawing.Drawing2D.Matrix())
        {
        }
        public Matrix2D(System.Drawing.Drawing2D.Matrix transform)
        {
            this.transform = transform;
        }
        #endregion
        #region Method
        /// <summary>
        /// Coordinates are narrowed to float for TransformPoints and widened back, so results carry
        /// single precision.
        /// </summary>
        public Point Transform(Point originalPoint)
        {
            utils.Point returnPoint = new utils.Point();
            PointF[] tPoint = new PointF[1];
            tPoint[0] = new PointF((float)originalPoint.X, (float)originalPoint.Y);
            transform.TransformPoints(tPoint);
            returnPoint = new utils.Point(tPoint[0].X, tPoint[0].Y);
            return returnPoint;
        }
        public void Translate(Point translateToPoint)
        {
            Translate(translateToPoint.X, translateToPoint.Y);
        }
        /// <summary>
        /// Adds straight to dx and dy; for example, identity followed by Translate(3, 4) gives dx 3
        /// and dy 4.
        /// </summary>
        public void Translate(double x, double y)
        {
            float[] matrixValue = MatrixValues;
            matrixValue[4] = matrixValue[4] + (float)x;
            matrixValue[5] = matrixValue[5] + (float)y;
            transform = new System.Drawing.Drawing2D.Matrix(matrixValue[0], matrixValue[1], matrixValue[2], matrixValue[3],
                matrixValue[4], matrixValue[5]);
        }
        /// <summary>
        /// The angle is in radians. Each row (a, b) becomes (a cos − b sin, b cos + a sin), so at
        /// π/2 the row (1, 0) becomes (0, 1), and the translation row turns with the others.
        /// </summary>
        public void Rotate(double angle)
        {
            float[] matrixValue = MatrixValues;
            double tCos = Math.Cos(angle);
            double tSin = Math.Sin(angle);

            //first row of matrix
            double c = tCos * matrixValue[0] - tSin * matrixValue[1];
            double d = tCos * matrixValue[1] + tSin * matrixValue[0];
            matrixValue[0] = (float)c;
            matrixValue[1] = (float)d;

            //second row of matrix
            c = tCos * matrixValue[2] - tSin * matrixValue[3];
            d = tCos * matrixValue[3] + tSin * matrixValue[2];
            matrixValue[2] = (float)c;
            matrixValue[3] = (float)d;

            //third row of matrix
            c = tCos * matrixValue[4] - tSin * matrixValue[5];
            d = tCos * matrixValue[5] + tSin * matrixValue[4];
            matrixValue[4] = (float)c;
            matrixValue[5] = (float)d;
            transform = new System.Drawing.Drawing2D.Matrix(matrixValue[0], matrixValue[1], matrixValue[2], matrixValue[3],
                matrixValue[4], matrixValue[5]);
        }
        public void SkewXY(double angleX, double angleY)
        {
            // Angles are in radians and are used through their tangents. All four new values go
            // into locals before any is written, so each is computed from the original elements.
            float tWidth = (float)Math.Tan(angleX);
            float tHeight = (float)Math.Tan(angleY);

            float[] matrixValue = MatrixValues;

            float m12 = tWidth * matrixValue[0] + matrixValue[1];
            float m22 = tWidth * matrixValue[2] + matrixValue[3];
            float m11 = tHeight * matrixValue[1] + matrixValue[0];
            float m21 = tHeight * matrixValue[3] + matrixValue[2];

            matrixValue[0] = m11;
            matrixValue[1] = m12;
            matrixValue[2] = m21;
            matrixValue[3] = m22;
            transform = new System.Drawing.Drawing2D.Matrix(matrixValue[0], matrixValue[1], matrixValue[2], matrixValue[3],
                matrixValue[4], matrixValue[5]);
        }
        public void Scale(double scale)
        {
            ScaleXY(scale, scale);
        }
        /// <summary>
        /// Even indices (m11, m21, dx) scale by xScale and odd ones (m12, m22, dy) by yScale; for
        /// example, after Translate(3, 4), Scale(2) turns the translation into (6, 8).
        /// </summary>
        public void ScaleXY(double xScale, double yScale)
        {
            float[] matrixValue = MatrixValues;
            for (int i = 0; i < matrixValue.Length; i++)
            {
                if (i % 2 == 0)
                {
                    matrixValue[i] *= (float)xScale;
                }
                else
                {
                    matrixValue[i] *= (float)yScale;
                }
            }
            transform = new System.Drawing.Drawing2D.Matrix(matrixValue[0], matrixValue[1], matrixValue[2], matrixValue[3],
                matrixValue[4], matrixValue[5]);
        }
        #endregion
    }
}
