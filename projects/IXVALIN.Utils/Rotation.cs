/*
 * Rotates vectors by a quaternion that is normalized once at construction, computing q·v·q* with
 * the vector treated as a pure quaternion.
 */
namespace IXVALIN.Utils
{
    public class Rotation
    {
        private readonly Quaternion _rotation;

        public Rotation(Quaternion q)
        {
            _rotation = q.Normal();
        }
        
        public Vector3 GetTransformedVector(Vector3 vector)
        {
            var q = new Quaternion(0, vector);
            q = _rotation * q * _rotation.Conjugate;
            return q.Imag;
        }
    }
}
