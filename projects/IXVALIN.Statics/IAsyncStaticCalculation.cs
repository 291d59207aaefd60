/*
 * Declares how to start a static calculation in the background from box types, splay angles,
 * flybar, vertical angle, pickup and first-box position, returning a task that can be killed.
 */
using System.Collections.Generic;
using IXVALIN.Statics.PluginAdapter;
using IXVALIN.Statics.IxvalinAdapter;
using IXVALIN.Statics.Utils;
using IXVALIN.Utils;

namespace IXVALIN.Statics
{
    internal interface IAsyncStaticCalculation
    {
        IKillableTask<StaticCalculationResult> CalculateAsync(IEnumerable<BoxType> boxTypes, IEnumerable<double> splayAngles, FlybarType flybarType, double verticalAngle, PickupConfiguration pickupPointConfig, Position positionOfFirstBox);
    }
}
