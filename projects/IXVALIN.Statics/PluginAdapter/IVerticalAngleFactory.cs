/*
 * Wraps a plugin position and orientation object as a vertical angle source.
 */
using S4.Plugin.PositionOrientation;

namespace IXVALIN.Statics.PluginAdapter
{
    internal interface IVerticalAngleFactory
    {
        IVerticalAngle Create(IPositionOrientation positionOrientation);
    }
}
