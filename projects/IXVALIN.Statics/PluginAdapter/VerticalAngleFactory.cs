/*
 * Wraps the host position and orientation model in a new VerticalAngle on every call.
 */
using S4.Plugin.PositionOrientation;

namespace IXVALIN.Statics.PluginAdapter
{
    internal class VerticalAngleFactory : IVerticalAngleFactory
    {
        public IVerticalAngle Create(IPositionOrientation positionOrientation)
        {
            return new VerticalAngle(positionOrientation);
        }
    }
}
