/*
 * Pinpoint mode whose suspension and mechanics adapter are supplied afterwards through Inject.
 */
using S4.Plugin.LineArraySuspension;

namespace IXVALIN.Statics.PluginAdapter
{
    internal interface IPinpointModeWithInjection : IPinpointMode
    {
        void Inject(ILineArraySuspension suspension, ILineArrayMechanicsAdapter lineArrayMechanicsAdapter);
    }
}
