/*
 * Immutable quaternion built from a real part and a three-component imaginary vector. It supports
 * addition, negation, scaling, the quaternion product and the conjugate, which Rotation combines
 * to turn vectors.
 */
using System;

namespace IXVALIN.Utils
{
    public struct Quaternion
    {
        public Quaternion(double w, double x, double y, double z)
        {
            Real = w;
            Imag = new Vector3(x, y, z);
        }
        
        public Quaternion(double w, Vector3 x)
        {
            Real = w;
            Imag = x;
        }

        public double Real { get; }
        public Vector3 Imag { get; }

        public double Length()
        {
            return Math.Sqrt(Real * Real + Imag.LengthSquared);
        }

        public Quaternion Normal()
        {
            double l = Length();
            // Divides every component by the length, so (0,3,0,4), whose length is 5, becomes
            // (0,0.6,0,0.8); a zero quaternion divides zero by zero and yields NaN components.
            return new Quaternion(Real / l, Imag * (1.0 / l));
        }

        public static Quaternion operator + (Quaternion op1, Quaternion op2)
        {
            return new Quaternion(op1.Real + op2.Real, op1.Imag + op2.Imag);
        }

        public static Quaternion operator - (Quaternion op1, Quaternion op2)
        {
            return new Quaternion(op1.Real - op2.Real, op1.Imag - op2.Imag);
        }
        
        public static Quaternion operator - (Quaternion op)
        {
            return new Quaternion(-op.Real, -op.Imag);
        }

        public static Quaternion operator * (Quaternion op1, Quaternion op2)
        {
            // Follows the Hamilton product form, and the cross-product term makes it
            // non-commutative: i times j gives real 0 and imaginary i×j = k, while j times i gives
            // −k.
            var real = op1.Real * op2.Real - op1.Imag * op2.Imag;
            var imag = op1.Real * op2.Imag + op1.Imag * op2.Real + op1.Imag.CrossProduct(op2.Imag);
            return new Quaternion(real, imag);
        }
        
        public static Quaternion operator * (Quaternion op1, double op2)
        {
            return new Quaternion(op1.Real * op2, op1.Imag * op2);
        }
        
        public static Quaternion operator * (double op1, Quaternion op2)
        {
            // Scalar multiplication commutes, so this reuses the quaternion-times-scalar form.
            return op2 * op1;
        }

        public Quaternion Conjugate
        {
            get
            {
                // Negates only the imaginary part; for a unit quaternion this is its inverse,
                // which Rotation relies on.
                return new Quaternion(Real, -Imag);
            }
        }
    }
}
