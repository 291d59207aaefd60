/*
 * Static calculation contract that reports notifications and receives its unit system, vertical
 * angle, mechanics, mechanics adapter and pinpoint mode through Inject.
 */
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.Notifications;
using S4.Plugin.Units;
using IXVALIN.Statics.PluginAdapter;
using IXVALIN.Statics.IxvalinAdapter;

namespace IXVALIN.Statics
{
    internal interface IStaticCalculation : INotifications
    {
        void Inject(IUnitSystem unitSystem, IVerticalAngle verticalAngle, ILineArrayMechanics linearrayMechanics, ILineArrayMechanicsAdapter lineArrayMechanicsAdapter, IPinpointMode pinpointMode);
    }
}
