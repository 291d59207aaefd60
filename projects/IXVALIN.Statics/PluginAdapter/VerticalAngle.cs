/*
 * Computes the array's vertical tilt in degrees. It rotates the plugin's normalized front vector
 * by the orientation quaternion and takes the arcsine of the result's dot product with the
 * normalized up vector. The value is recomputed once in the constructor and on each
 * OrientationChanged. Changed is raised only when the value moves by more than 0.0001 degrees.
 */
using System;
using IXVALIN.Utils;
using S4.Plugin.PositionOrientation;

namespace IXVALIN.Statics.PluginAdapter
{
    class VerticalAngle : IVerticalAngle
    {
        private readonly IPositionOrientation _positionOrientation;

        public VerticalAngle(IPositionOrientation positionOrientation)
        {
            _positionOrientation = positionOrientation;
            _positionOrientation.OrientationChanged += UpdateOrientation;
            UpdateOrientation();
        }

        public double VerticalAngleDegree { get; private set; }

        public event Action Changed;

        private void UpdateOrientation()
        {
            // The plugin's orientation is passed with W first, in the order this constructor
            // takes.
            Quaternion quaternion = new Quaternion(_positionOrientation.Orientation.W, _positionOrientation.Orientation.X,
                _positionOrientation.Orientation.Y, _positionOrientation.Orientation.Z);
            Rotation rotation = new Rotation(quaternion);
            Vector3 front = new Vector3(_positionOrientation.Front.X, _positionOrientation.Front.Y, _positionOrientation.Front.Z).Normal();
            Vector3 up = new Vector3(_positionOrientation.Up.X, _positionOrientation.Up.Y, _positionOrientation.Up.Z).Normal();
            Vector3 rotated = rotation.GetTransformedVector(front);
            double dotProduct = rotated * up;
            // Clamping keeps the Asin argument within [-1, 1], since rounding can push it slightly
            // past 1 and Asin would then return NaN. A dot of 1 gives 90 degrees and 0 gives 0.
            dotProduct = Math.Min(1, dotProduct);
            dotProduct = Math.Max(-1, dotProduct);
            double verticalAngle = Math.Asin(dotProduct) * 180 / Math.PI;
            // VerticalAngleDegree starts at 0, so a level orientation at construction raises
            // nothing.
            if (Math.Abs(verticalAngle - VerticalAngleDegree) > 0.0001)
            {
                VerticalAngleDegree = verticalAngle;
                Changed.Raise();
            }
        }
    }
}
