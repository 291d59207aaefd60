// Stand-in for the S4 host: where a line array stands and how it is turned. Orientation is a
// rotation quaternion; Front and Up are the directions it turns, before the rotation.
using System;

namespace S4.Plugin.PositionOrientation
{
    public struct Vector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public struct Quaternion3D
    {
        public Quaternion3D(double w, double x, double y, double z)
        {
            W = w;
            X = x;
            Y = y;
            Z = z;
        }

        public double W { get; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public interface IPositionOrientation
    {
        Quaternion3D Orientation { get; }
        Vector3D Front { get; }
        Vector3D Up { get; }
        event Action OrientationChanged;
    }

    public class PositionOrientation : IPositionOrientation
    {
        private Quaternion3D _orientation = new Quaternion3D(1, 0, 0, 0);

        public PositionOrientation(Vector3D front, Vector3D up)
        {
            Front = front;
            Up = up;
        }

        public Quaternion3D Orientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                OrientationChanged?.Invoke();
            }
        }

        public Vector3D Front { get; }
        public Vector3D Up { get; }

        public event Action OrientationChanged;
    }
}
