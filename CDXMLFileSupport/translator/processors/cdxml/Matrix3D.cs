/*
 * Builds a 4x4 affine transformation step by step and applies it to points in space. Each
 * Translate, Rotate, Skew or Scale call multiplies its own matrix onto the current one from the
 * left, so the order of the calls is the order in which the steps act on a point. Transform
 * applies the accumulated matrix to a point. InverseMatrix returns a new matrix that undoes it and
 * leaves this one unchanged.
 */
using System;
using translator.utils;

namespace translator.processors.cdxml
{
    /// <summary>
    /// An affine transformation of space. Each operation is applied after the ones before it.
    /// </summary>
    public class Matrix3D
    {
        #region Variables

        // rows of a 4x4 matrix that multiplies column vectors (x, y, z, 1)
        private double[,] values;
        #endregion
        #region Properties
        public Matrix3D InverseMatrix
        {
            get
            {
                // Gauss-Jordan elimination: a copy is reduced to the identity, and every row
                // operation is repeated on an identity matrix, which ends up as the inverse.
                double[,] a = (double[,])values.Clone();
                double[,] inverse = Identity();
                for (int column = 0; column < 4; column++)
                {
                    // Partial pivoting picks the row with the largest absolute value in the
                    // column, which limits rounding error. For a singular matrix the divisor is 0,
                    // and double division then yields infinities or NaN rather than an exception.
                    int pivot = column;
                    for (int row = column + 1; row < 4; row++)
                    {
                        if (Math.Abs(a[row, column]) > Math.Abs(a[pivot, column])) pivot = row;
                    }
                    SwapRows(a, column, pivot);
                    SwapRows(inverse, column, pivot);
                    double divisor = a[column, column];
                    for (int k = 0; k < 4; k++)
                    {
                        a[column, k] /= divisor;
                        inverse[column, k] /= divisor;
                    }
                    // Clears the current column in every other row, so it holds a single 1 on the
                    // diagonal.
                    for (int row = 0; row < 4; row++)
                    {
                        double factor = a[row, column];
                        if (row == column || factor == 0) continue;
                        for (int k = 0; k < 4; k++)
                        {
                            a[row, k] -= factor * a[column, k];
                            inverse[row, k] -= factor * inverse[column, k];
                        }
                    }
                }
                return new Matrix3D(inverse);
            }
        }
        #endregion
        #region Constructor
        public Matrix3D() : this(Identity())
        {
        }
        private Matrix3D(double[,] values)
        {
            this.values = values;
        }
        #endregion
        #region Method
        public Point Transform(Point originalPoint)
        {
            // The fourth coordinate is 1 so that the last column adds the translation. The fourth
            // row is never computed, because the operations here keep it at 0 0 0 1.
            double[] p = { originalPoint.X, originalPoint.Y, originalPoint.Z, 1 };
            double[] r = new double[3];
            for (int row = 0; row < 3; row++)
            {
                r[row] = values[row, 0] * p[0] + values[row, 1] * p[1] + values[row, 2] * p[2] + values[row, 3];
            }
            return new Point(r[0], r[1], r[2]);
        }
        public void Translate(double x, double y, double z)
        {
            // For example, Translate(2, 0, 0) on a new matrix maps (1, 1, 0) to (3, 1, 0).
            Append(new double[,] { { 1, 0, 0, x }, { 0, 1, 0, y }, { 0, 0, 1, z }, { 0, 0, 0, 1 } });
        }
        public void RotateX(double angle)
        {
            // Angles are in radians. A positive angle turns (0, 1, 0) into (0, cos, sin), from y
            // towards z.
            double c = Math.Cos(angle), s = Math.Sin(angle);
            Append(new double[,] { { 1, 0, 0, 0 }, { 0, c, -s, 0 }, { 0, s, c, 0 }, { 0, 0, 0, 1 } });
        }
        public void RotateY(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            Append(new double[,] { { c, 0, s, 0 }, { 0, 1, 0, 0 }, { -s, 0, c, 0 }, { 0, 0, 0, 1 } });
        }
        public void RotateZ(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            Append(new double[,] { { c, -s, 0, 0 }, { s, c, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
        }
        /// <summary>
        /// Shears along Y: x grows by tan(angleX) and z by tan(angleZ) for each unit of y.
        /// </summary>
        public void SkewY(double angleX, double angleZ)
        {
            // For example, with angleX = PI/4 and angleZ = 0, the point (0, 2, 0) becomes (2, 2,
            // 0).
            Append(new double[,] { { 1, Math.Tan(angleX), 0, 0 }, { 0, 1, 0, 0 }, { 0, Math.Tan(angleZ), 1, 0 }, { 0, 0, 0, 1 } });
        }
        public void ScaleXYZ(double x, double y, double z)
        {
            Append(new double[,] { { x, 0, 0, 0 }, { 0, y, 0, 0 }, { 0, 0, z, 0 }, { 0, 0, 0, 1 } });
        }
        private void Append(double[,] operation)
        {
            // The result is operation × values, so the new step acts on the output of the earlier
            // ones. Translate(1, 0, 0) followed by ScaleXYZ(2, 1, 1) sends the origin to (2, 0,
            // 0), while the reverse order sends it to (1, 0, 0).
            double[,] result = new double[4, 4];
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        result[row, column] += operation[row, k] * values[k, column];
                    }
                }
            }
            values = result;
        }
        private static double[,] Identity()
        {
            // A fresh array is made on each call, so no two matrices share storage through it.
            return new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };
        }
        private static void SwapRows(double[,] m, int row1, int row2)
        {
            for (int k = 0; k < 4; k++)
            {
                double temp = m[row1, k];
                m[row1, k] = m[row2, k];
                m[row2, k] = temp;
            }
        }
        #endregion
    }
}
