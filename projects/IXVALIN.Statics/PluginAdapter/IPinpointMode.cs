/*
 * Reports the pinpoint mode, which defaults to Invalid, and announces changes through an event.
 */
using System;

namespace IXVALIN.Statics.PluginAdapter
{
    public enum Mode
    {
        Invalid,
        Single,
        Dual
    }

    internal interface IPinpointMode
    {
        Mode Mode { get; }
        event Action Changed;
    }
}
