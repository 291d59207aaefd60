/*
 * An immutable three-component vector of doubles. It offers squared length, normalisation, the
 * cross product, addition, subtraction and negation. The * operator means the dot product between
 * two vectors and scaling when one operand is a double.
 */
using System;

namespace IXVALIN.Utils
{
    public struct Vector3
    {
        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double LengthSquared
        {
            get
            {
                return X * X + Y * Y + Z * Z;
            }
        }

        public Vector3 Normal()
        {
            // Multiplies by the inverse of the length. For example, (3,0,4) has length 5 and
            // becomes (0.6,0,0.8). A zero vector gives NaN in every component, because 0 times
            // infinity is NaN.
            return this * (1.0 / Math.Sqrt(LengthSquared));
        }

        public Vector3 CrossProduct(Vector3 op)
        {
            // For example, (1,0,0) crossed with (0,1,0) gives (0,0,1). Swapping the operands
            // negates the result.
            return new Vector3(Y * op.Z - Z * op.Y, Z * op.X - X * op.Z, X * op.Y - Y * op.X);
        }

        public static Vector3 operator + (Vector3 op1, Vector3 op2)
        {
            return new Vector3(op1.X + op2.X, op1.Y + op2.Y, op1.Z + op2.Z);
        }

        public static Vector3 operator - (Vector3 op1, Vector3 op2)
        {
            return new Vector3(op1.X - op2.X, op1.Y - op2.Y, op1.Z - op2.Z);
        }

        public static Vector3 operator - (Vector3 op)
        {
            return new Vector3(-op.X, -op.Y, -op.Z);
        }

        /// <summary>
        /// Returns the scalar dot product, not a component-wise product. For example,
        /// (1,2,3)*(4,5,6) is 32.
        /// </summary>
        public static double operator * (Vector3 op1, Vector3 op2)
        {
            return op1.X * op2.X + op1.Y * op2.Y + op1.Z * op2.Z;
        }

        public static Vector3 operator * (Vector3 op1, double op2)
        {
            return new Vector3(op1.X * op2, op1.Y * op2, op1.Z * op2);
        }

        public static Vector3 operator * (double op1, Vector3 op2)
        {
            return op2 * op1;
        }
    }
}
