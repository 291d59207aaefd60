/*
 * Holds the three numbers the notifications need, copied once from the solver output: the lowest
 * safety factor and the front and rear pinpoint loads.
 */
using WelviRa.Model;

namespace IXVALIN.Statics.IxvalinAdapter
{
    internal struct StaticCalculationResult
    {
        public StaticCalculationResult(ArraySolveOutput result)
        {
            LowestSf = result.Safety_Factor;
            FrontPinpointLoad = result.Front_Load;
            RearPinpointLoad = result.Rear_Load;
        }

        public double LowestSf { get; private set; }

        public double FrontPinpointLoad { get; private set; }

        public double RearPinpointLoad { get; private set; }
    }
}
