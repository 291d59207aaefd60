/*
 * Supplies the vertical angle in degrees, with an event that signals changes.
 */
using System;
using S4.Plugin.PositionOrientation;

namespace IXVALIN.Statics.PluginAdapter
{
    internal interface IVerticalAngle
    {
        double VerticalAngleDegree { get; }
        event Action Changed;
    }
}
