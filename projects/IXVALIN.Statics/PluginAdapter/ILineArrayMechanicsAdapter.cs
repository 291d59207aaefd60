/*
 * Exposes splay angles in degrees, box type names and an optional frame type, each paired with an
 * event that signals a change.
 */
using S4.Plugin.LineArrayMechanics;
using System.Collections.Generic;
using IXVALIN.Utils;

namespace IXVALIN.Statics.PluginAdapter
{
    internal interface ILineArrayMechanicsAdapter
    {
        IEnumerable<double> AnglesInDegrees { get; }
        event System.Action AnglesChanged;
        IEnumerable<string> BoxTypes { get; }
        event System.Action BoxTypesChanged;
        MayBe<string> FrameType { get; }
        event System.Action FrameTypeChanged;
    }
}
