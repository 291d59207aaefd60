/*
 * Starts the static array calculation on its own worker thread and returns the running task at
 * once, so the caller can watch its Task or stop it with Kill.
 */
using System.Collections.Generic;
using IXVALIN.Statics.IxvalinAdapter;
using IXVALIN.Statics.Utils;

namespace IXVALIN.Statics
{
    internal class AsyncStaticCalculation : IAsyncStaticCalculation
    {
        public IKillableTask<StaticCalculationResult> CalculateAsync(
            IEnumerable<BoxType> boxTypes,
            IEnumerable<double> splayAngles,
            FlybarType flybarType,
            double verticalAngle,
            PickupConfiguration pickupPointConfig,
            Position positionOfFirstBox)
        {
            var task = new KillableTask<StaticCalculationResult>();

            // Argument checks in the wrapper throw inside the worker, so they fault the returned
            // task instead of throwing here.
            task.Run(() =>
                StaticCalculationsWrapper.GetStaticState(
                    boxTypes,
                    splayAngles,
                    flybarType,
                    verticalAngle,
                    pickupPointConfig,
                    positionOfFirstBox));

            return task;
        }
    }
}
