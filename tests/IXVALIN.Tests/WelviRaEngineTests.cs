/*
 * Tests WelviRaViewModel's array calculations with xUnit: load split, safety factor and flybar
 * setting from ArraySolve, aiming from Autosplay, distances from CalcMaxDist and Distance,
 * presets, and the ModPernoTest iteration. Expected values are mostly rebuilt inline from the same
 * inputs rather than hard-coded. Tests that change model data create their own engine, so the
 * shared one stays unmodified.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WelviRa.Model;
using WelviRa.ViewModel;
using Xunit;

namespace IXVALIN.Tests
{
    public class WelviRaEngineTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this engine is new every time.
        /// </summary>
        private readonly WelviRaViewModel _engine = new WelviRaViewModel();
        /// <summary>
        /// Audience points at x = 40 and x = 10, both at y = 0; the one at 40 is the farthest and
        /// sets the expected top-box aim and maximum distance.
        /// </summary>
        private readonly List<PointF> _audience = new List<PointF> { new PointF(40, 0), new PointF(10, 0) };

        [Fact]
        public void ArraySolveSplitsTheTotalLoadOnTwoPickupsAndFindsAHoleForOne()
        {
            var names = Enumerable.Repeat("HDL30-A", 4).ToArray();

            // The two calls differ only in the seventh argument, 2 versus 1. The first must split
            // TotalLoad into front and rear. The second must report zero front plus rear load, a
            // positive ConfigNo and PuntoApp, and w_imposs_pos_auto of 0.
            var dual = _engine.ArraySolve(4, names, new[] { 0.0, 1, 2, 3 }, 1, 0, 2, 1);
            var single = _engine.ArraySolve(4, names, new[] { 0.0, 1, 2, 3 }, 1, 0, 1, 1);

            Assert.Equal(dual.TotalLoad, dual.Front_Load + dual.Rear_Load, 6);
            Assert.InRange(dual.Front_Load, 0, dual.TotalLoad);
            Assert.InRange(dual.Safety_Factor, 1, 1000);
            Assert.Equal(dual.Safety_Factor, single.Safety_Factor);
            Assert.Equal(0, single.Front_Load + single.Rear_Load);
            Assert.True(single.ConfigNo > 0 && single.PuntoApp > 0);
            Assert.Equal(0, single.w_imposs_pos_auto);
        }

        [Fact]
        public void RearLinkAndPinAreCheckedWithTheRearStrengthAndDiameters()
        {
            // The test treats PVGR row 15 as the HDL30 entry, lowering column 0 in one engine and
            // column 13 in another.
            const int hdl30Row = 15;
            var weakFrontLink = new WelviRaViewModel();
            weakFrontLink.Model.PVGR[hdl30Row, 0] = 200;
            var hollowRearPin = new WelviRaViewModel();
            hollowRearPin.Model.PVGR[hdl30Row, 13] = 4;

            var plain = SafetyFactorOfFourHdl30(_engine);
            // A changed column 0 must leave the safety factor unchanged, while column 13 set to 4
            // must lower it.
            Assert.Equal(plain, SafetyFactorOfFourHdl30(weakFrontLink));
            Assert.True(SafetyFactorOfFourHdl30(hollowRearPin) < plain);
        }

        private static double SafetyFactorOfFourHdl30(WelviRaViewModel engine)
        {
            return engine.ArraySolve(4, Enumerable.Repeat("HDL30-A", 4).ToArray(), new[] { 0.0, 1, 2, 3 }, 1, 0, 2, 1).Safety_Factor;
        }

        /// <summary>
        /// HDL28 turns from "2-A-F" at 12 boxes to "2-B-F" at 13. A nonzero impossible flag or a
        /// zero pickup point gives "X", two pickups give "--", and TTL55 gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("HDL30-A", 1, 3, 1, 0, 4, "2-B-F")]
        [InlineData("HDL28-A", 1, 3, 1, 0, 13, "2-B-F")]
        [InlineData("HDL28-A", 1, 3, 1, 0, 12, "2-A-F")]
        [InlineData("HDL30-A", 1, 3, 1, 1, 4, "X")]
        [InlineData("HDL30-A", 1, 3, 0, 0, 4, "X")]
        [InlineData("HDL30-A", 2, 3, 1, 0, 4, "--")]
        [InlineData("TTL55-A", 1, 3, 1, 0, 4, "")]
        public void ArraySolveOutputConvertNamesTheFlybarSetting(string model, int pickups, int config, double pickupPoint,
            double impossible, int boxes, string setting)
        {
            var output = new ArraySolveOutput { ConfigNo = config, PuntoApp = pickupPoint, w_imposs_pos_auto = impossible };

            Assert.Equal(setting, _engine.ArraySolveOutputConvert(model, output, pickups, boxes));
        }

        [Fact]
        public void AutosplayAimsTheArrayAtTheAudienceWithinTheMaximumSplay()
        {
            var result = _engine.Autosplay(_audience, 0.3, 0.2, 8, 8, 6, 1.7);

            Assert.Equal(8, result.splay.Length);
            Assert.Equal(0, result.splay[0]);
            Assert.All(result.splay, l => Assert.InRange(l, 0, 6));
            // Worked value: atan(7.65 / 40) ≈ 10.83°, rounded to one decimal gives 10.8.
            Assert.Equal(Math.Round(Math.Atan((8 - 0.2 - 0.15) / 40) * 1800 / Math.PI) / 10, result.teta1_deg, 9);
            Assert.Equal(_engine.CalcMaxDist(_audience, 0.3, 0.2, 8), result.max_dist);
        }

        [Fact]
        public void CalcMaxDistIsTheDistanceFromTheTopBoxToTheFarthestAudiencePoint()
        {
            // 8 - 0.35 = 7.65, where 0.35 is 0.2 plus half of 0.3, so sqrt(1600 + 58.52) ≈ 40.72.
            Assert.Equal(Math.Sqrt(1600 + Math.Pow(8 - 0.35, 2)), _engine.CalcMaxDist(_audience, 0.3, 0.2, 8), 9);
        }

        [Fact]
        public void DistanceOfTheTopBoxIsMeasuredDownToTheAudience()
        {
            var result = _engine.Distance(4, 8, 0.3, 0.2, 12, 0, new[] { 0.0, 2, 3, 4 }, _audience);

            Assert.Equal(4, result.DIST.Length);
            Assert.Equal(Math.Sqrt(Math.Pow(8 - 0.35, 2) + Math.Pow(12, 2)), result.DIST[0], 9);
            Assert.Equal(40, result.x_int_2[0]);
            // Splays 2, 3 and 4 add up to angles 2°, 5° and 9°. Each box lowers the height by 0.3
            // / cos of its angle, and the last box also removes 0.15·cos 9°.
            Assert.Equal(8 - 0.35 - new[] { 2.0, 5, 9 }.Sum(l => 0.3 / Math.Cos(l * Math.PI / 180)) - 0.15 * Math.Cos(9 * Math.PI / 180),
                result.H_last_mod, 9);
        }

        [Fact]
        public void PresetCalculatorChoosesLowFrequencyByBoxCountAndHighFrequencyByDistance()
        {
            var result = _engine.Preset_Calculator(8, 20, 50, new[] { 5.0, 20, 40, 60, 80, 100, 120, 140 }, "HDL30-A");

            // Eight boxes must give 2.2 as the LF preset and 2 as the local LF preset. HF presets
            // must not decrease with distance, and local HF codes come from "CMFH".
            Assert.Equal(2.2, result.presetLF);
            Assert.Equal(2, result.presetLF_local);
            Assert.True(result.presetHF.Zip(result.presetHF.Skip(1), (near, far) => near <= far).All(l => l));
            Assert.True(result.presetHF[0] < result.presetHF[7]);
            Assert.Equal('C', result.presetHF_local[0]);
            Assert.All(result.presetHF_local, l => Assert.Contains(l, "CMFH"));
        }

        [Fact]
        public void ModPernoIterationStopsWhereThePinReachesItsYieldStrength()
        {
            var result = _engine.ModPernoTest(5, 5, 6, 12, 0, 8, 10, 355);

            // p = 5 and l = 18, so the bending lever is 2.5 + 2.25 + 3 = 7.75 over 12³/6 = 288.
            // Shear is N1/2 over π·144/4 ≈ 113.1. The combined stress must round to 355.
            var p = (5 + 10) / 3.0;
            var l = 2 * 5 + 8.0;
            var bending = result.N1 * (p / 2 + l / 8 + 6 / 2.0) / (Math.Pow(12, 3) / 6);
            var shear = result.N1 / 2 / (Math.PI * 144 / 4);
            Assert.Equal(355, Math.Sqrt(bending * bending + 3 * shear * shear), 0);
            Assert.All(new[] { result.N2, result.N3, result.N4 }, n => Assert.InRange(n, 1000, 1e6));
        }
    }
}
