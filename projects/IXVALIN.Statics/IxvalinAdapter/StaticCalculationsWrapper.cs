/*
 * Checks the request, translates it into the argument form of the WelviRaViewModel solver and
 * wraps the solver's output as a StaticCalculationResult. Only the default flybar and the default
 * first-box position are accepted; any other input throws ArgumentException before the solver is
 * created.
 */
using System;
using System.Linq;
using WelviRa.ViewModel;
using System.Collections.Generic;

namespace IXVALIN.Statics.IxvalinAdapter
{
    internal static class StaticCalculationsWrapper
    {
        public static StaticCalculationResult GetStaticState(
            IEnumerable<BoxType> boxTypes,
            IEnumerable<double> splayAngles,
            FlybarType flybarType,
            double verticalAngle,
            PickupConfiguration pickupPointConfig,
            Position positionOfFirstBox)
        {
            // Each box needs exactly one splay angle, so three boxes with two angles are rejected
            // here.
            if (boxTypes.Count() != splayAngles.Count())
            {
                throw new ArgumentException("Box count and splay angle count do not match.");
            }

            if (boxTypes.Count() < 2)
            {
                throw new ArgumentException("At least 2 boxes needed.");
            }

            if (flybarType != FlybarType.Default)
            {
                throw new ArgumentException("Flybar type not supported yet.");
            }

            if (positionOfFirstBox != Position.Default)
            {
                throw new ArgumentException("First box position not supported yet.");
            }

            // Single gives one pickup point; Dual, or any other value, gives two.
            var numberOfPickupPoints = pickupPointConfig == PickupConfiguration.Single ? 1 : 2;
            var model = new WelviRaViewModel();

            // The flybar type and the position under the flybar are passed as fixed values, since
            // only FlybarType.Default and Position.Default get this far.
            var result = model.ArraySolve(
                boxTypes.Count(),
                boxTypes.Select(ConvertBoxType).ToArray(),
                splayAngles.ToArray(),
                flybar_type: 1,
                flybar_tilt_angle: verticalAngle,
                number_pickup_points: numberOfPickupPoints,
                position_under_flybar: 1.0);

            return new StaticCalculationResult(result);
        }

        /// <summary>
        /// Reverse of the name mapping: a type reachable from several names maps back to one of
        /// them, e.g. TTL33 is always sent as "TTL33-A II". An unlisted value throws, which on the
        /// worker thread ends as a faulted task.
        /// </summary>
        private static string ConvertBoxType(BoxType boxType)
        {
            switch (boxType)
            {
                case BoxType.HDL30:
                    return "HDL30-A";
                case BoxType.HDL50:
                    return "HDL50-A";

                case BoxType.HDL26:
                    return "HDL26-A";
                case BoxType.HDL35:
                    return "HDL35-AS";
                case BoxType.HDL36:
                    return "HDL36-AS";
                case BoxType.HDL38:
                    return "HDL38-AS";
                case BoxType.HDL28:
                    return "HDL28-A";
                case BoxType.TTL33:
                    return "TTL33-A II";
                case BoxType.TTL55:
                    return "TTL55-A";
                case BoxType.TTL55GF:
                    return "KART55";
                default:
                    throw new Exception("Unknown boxtype!");
            }
        }
    }
}
