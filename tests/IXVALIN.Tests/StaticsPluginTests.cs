/*
 * Tests the Statics plug-in through StaticCalculationPluginComposer: which models it needs and
 * gives, which notifications a safety check ends in, and how the safety factor is rounded and
 * graded. It also checks that any host change kills the running calculation and starts another.
 * Most tests put FakeEngine in place of the solver through StartWith, so they can fix the safety
 * factor or keep a calculation pending. Others run the real calculation or call the pinpoint,
 * angle and static-state helpers directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IXVALIN.Statics;
using IXVALIN.Statics.IxvalinAdapter;
using IXVALIN.Statics.PluginAdapter;
using IXVALIN.Statics.Properties;
using IXVALIN.Statics.Utils;
using S4.Plugin.Notifications;
using S4.Plugin.Units;
using WelviRa.Model;
using WelviRa.ViewModel;
using Xunit;

namespace IXVALIN.Tests
{
    public class StaticsPluginTests
    {
        private const string DualPinpoints = "1-1AF,68-28BR";

        [Fact]
        public void BeforeAllModelsAreInjectedGetModelNamesTheMissingOnes()
        {
            var host = new StaticsHostModels("Flybar", DualPinpoints, "HDL30-A", "HDL30-A");
            var plugin = new StaticCalculationPluginComposer();
            plugin.InjectModel<IUnitSystem>(host.Units);

            // With only the unit system injected, asking for notifications names every model still
            // missing and leaves out the one given.
            var error = Assert.Throws<InvalidOperationException>(() => plugin.GetModel<INotifications>());

            Assert.StartsWith("missing dependency.", error.Message);
            Assert.DoesNotContain("IUnitSystem", error.Message);
            Assert.Contains("IPositionOrientation", error.Message);
            Assert.Contains("ILinearrayMechanics", error.Message);
            Assert.Contains("ILineArraySuspension", error.Message);
        }

        [Fact]
        public void StartedPluginGivesItsNotificationsAndNothingElse()
        {
            var host = new StaticsHostModels("Flybar", DualPinpoints, "HDL30-A", "HDL30-A");
            var plugin = new StaticCalculationPluginComposer();
            host.InjectInto(plugin);

            // Notifications are the only model given; any other model, operation, GUI or
            // controller request throws NotSupportedException.
            Assert.NotNull(plugin.GetModel<INotifications>());
            Assert.Throws<NotSupportedException>(() => plugin.GetModel<IUnitSystem>());
            Assert.Throws<NotSupportedException>(() => plugin.GetOperation<object>());
            Assert.Throws<NotSupportedException>(() => plugin.CreateGui<object>());
            Assert.Throws<NotSupportedException>(() => plugin.CreateController<object>());
        }

        [Fact]
        public void SafetyCheckOfDualPinpointArrayGivesSafetyFactorLoadsInHostUnitAndDisclaimer()
        {
            var host = new StaticsHostModels("Flybar", DualPinpoints, "HDL30-A", "HDL30-A", "HDL30-A");
            // Loads are expected in this unit: the solver's values times 2.2, shown with one
            // decimal and the unit name "lb".
            host.Units.CurrentDefaultMass = new MassUnit("lb", 2.2);
            var plugin = new StaticCalculationPluginComposer();
            host.InjectInto(plugin);
            var notifications = plugin.GetModel<INotifications>();

            // Right after injection only a Progress notification exists; the results come once
            // WaitForResult runs the queued UI work.
            Assert.Equal(Severity.Progress, notifications.Items.Single().Severity);
            var items = host.WaitForResult(notifications);

            // The expected figures come from the solver itself, called with the same three boxes
            // and 2° splays.
            var expected = new WelviRaViewModel().ArraySolve(3, Enumerable.Repeat("HDL30-A", 3).ToArray(), new[] { 2.0, 2, 2 }, 1, 0, 2, 1);
            // A dual pickup gives the grade, the front load, the rear load and the disclaimer, in
            // this order.
            Assert.Equal(new[] { Severity.Success, Severity.Info, Severity.Info, Severity.Info }, items.Select(l => l.Severity).ToArray());
            // The safety factor is shown with two decimals next to the threshold "4.00".
            Assert.Equal(string.Format(Resources.FulfilledFormat, Math.Round(expected.Safety_Factor, 2).ToString("0.00"), "4.00"), items[0].Message);
            Assert.Equal(string.Format(Resources.FrontLoadFormat, (expected.Front_Load * 2.2).ToString("0.0"), "lb"), items[1].Message);
            Assert.Equal(string.Format(Resources.RearLoadFormat, (expected.Rear_Load * 2.2).ToString("0.0"), "lb"), items[2].Message);
            Assert.Equal(Resources.Disclaimer, items[3].Message);
        }

        /// <summary>
        /// Edge cases: 1.994 shows as 1.99 and is Error, exactly 2 is Warning, and 3.995 shows as
        /// 4.00 and is Success, so the grade follows the rounded value with thresholds 2 and 4.
        /// </summary>
        [Theory]
        [InlineData(1.994, Severity.Error, "1.99")]
        [InlineData(3.995, Severity.Success, "4.00")]
        [InlineData(2, Severity.Warning, "2.00")]
        public void SafetyFactorIsRoundedThenJudgedByThresholdsTwoAndFour(double safetyFactor, Severity severity, string shown)
        {
            var host = new StaticsHostModels("Flybar", "1-1AF", "HDL30-A", "HDL30-A");
            var engine = new FakeEngine { SafetyFactor = safetyFactor };
            var notifications = StartWith(engine, host);

            var items = host.WaitForResult(notifications);

            // Here the grade is followed only by the disclaimer, with no load lines.
            Assert.Equal(new[] { severity, Severity.Info }, items.Select(l => l.Severity).ToArray());
            Assert.Contains(shown, items[0].Message);
            Assert.Equal(Resources.Disclaimer, items[1].Message);
        }

        [Theory]
        [InlineData("angle")]
        [InlineData("boxes")]
        [InlineData("flown")]
        [InlineData("pinpoints")]
        [InlineData("orientation")]
        [InlineData("unit")]
        public void AnyChangeKillsTheRunningCalculationAndStartsAnother(string change)
        {
            var host = new StaticsHostModels("Flybar", DualPinpoints, "HDL30-A", "HDL30-A");
            // Completes = false keeps each request pending, so the change meets a running
            // calculation.
            var engine = new FakeEngine { Completes = false };
            var notifications = StartWith(engine, host);
            Assert.Equal(1, engine.Requests);

            switch (change)
            {
                // Element 1 is the first box after the frame.
                case "angle": ((S4.Plugin.LineArrayMechanics.Element)host.LineArray.Elements.ElementAt(1)).AngleToNextElement = 0.1; break;
                case "boxes": host.SetArray("Flybar", 2, "HDL30-A", "HDL30-A", "HDL30-A"); break;
                case "flown": host.LineArray.IsFlown = true; break;
                case "pinpoints": host.SetPinpoints("1-1AF"); break;
                case "orientation": host.SetTilt(5); break;
                case "unit": host.Units.CurrentDefaultMass = new MassUnit("lb", 2.2); break;
            }

            // Each change sends a new request and kills the one before it, so kills lag requests
            // by one and a single Progress notification stays.
            Assert.True(engine.Requests > 1);
            Assert.Equal(engine.Requests - 1, engine.Kills);
            Assert.Equal(Severity.Progress, notifications.Items.Single().Severity);
        }

        [Theory]
        [InlineData("Unknown frame", DualPinpoints, "HDL30-A", Severity.Info)]
        [InlineData("Flybar", DualPinpoints, "Unknown box", Severity.Info)]
        [InlineData("Flybar", "1-1AF,1-1AF", "HDL30-A", Severity.Warning)]
        public void ArrayThatCannotBeCheckedGetsOneMessage(string frame, string pinpoints, string box, Severity severity)
        {
            // An unknown frame or box gives Info and duplicate pinpoints give Warning; either way
            // the engine is never asked.
            var host = new StaticsHostModels(frame, pinpoints, "HDL30-A", box);
            var engine = new FakeEngine();
            var notifications = StartWith(engine, host);

            var message = notifications.Items.Single();
            Assert.Equal(severity, message.Severity);
            Assert.Equal(severity == Severity.Info ? Resources.UnknownFrameOrBoxType : Resources.InvalidPinpointConfiguration, message.Message);
            Assert.Equal(0, engine.Requests);
        }

        [Fact]
        public void CalculationThatFailsEndsInTheUnknownFrameOrBoxTypeInfo()
        {
            // The real solver runs on this mixed array and fails, which ends in the same Info as
            // an unknown type.
            var host = new StaticsHostModels("Flybar", DualPinpoints, "HDL30-A", "HDL28-A", "HDL30-A", "HDL28-A", "HDL30-A");
            var plugin = new StaticCalculationPluginComposer();
            host.InjectInto(plugin);

            var message = host.WaitForResult(plugin.GetModel<INotifications>()).Single();

            Assert.Equal(Severity.Info, message.Severity);
            Assert.Equal(Resources.UnknownFrameOrBoxType, message.Message);
        }

        [Fact]
        public void StackedArrayOrArrayOfOneBoxGetsNoMessage()
        {
            var host = new StaticsHostModels("Flybar", DualPinpoints, "HDL30-A", "HDL30-A");
            var engine = new FakeEngine();
            var notifications = StartWith(engine, host);
            host.WaitForResult(notifications);

            // Once the array is not flown, the notifications are cleared and nothing is requested.
            host.LineArray.IsFlown = false;
            Assert.Empty(notifications.Items);

            host.LineArray.IsFlown = true;
            // Flown again, a second request runs; a one-box array then clears the notifications
            // without a third request, so Requests stays 2.
            host.WaitForResult(notifications);
            host.SetArray("Flybar", 2, "HDL30-A");
            Assert.Empty(notifications.Items);
            Assert.Equal(2, engine.Requests);
        }

        [Theory]
        [InlineData("Flybar", "68-28BR", Mode.Single)]
        [InlineData("Flybar", "68-28BR,1-1AF", Mode.Dual)]
        [InlineData("HDL50-A Flybar", "1-2A,22-23B", Mode.Dual)]
        [InlineData("HDL50-A Flybar", "1-1AF,68-28BR", Mode.Invalid)]
        [InlineData("Flybar", "1-1AF,1-1AF", Mode.Invalid)]
        [InlineData("Flybar", "1-1AF,5-5A,68-28BR", Mode.Invalid)]
        [InlineData("Flybar", "", Mode.Invalid)]
        public void PinpointModeFollowsTheSelectedPinpointsOfTheFrame(string frame, string pinpoints, Mode mode)
        {
            var host = new StaticsHostModels(frame, pinpoints, "HDL30-A", "HDL30-A");
            // The mode depends on the frame and the pinpoint labels. One label is Single and two
            // fitting labels are Dual. Repeats, three labels, no labels, or a pair that does not
            // fit the frame are Invalid.
            var pinpointMode = new PinPointModeFactory(new PinPointTypeMapper()).Create();

            pinpointMode.Inject(host.Suspension, new LineArrayMechanicsAdapterFactory().Create(host.LineArray));

            Assert.Equal(mode, pinpointMode.Mode);
        }

        [Theory]
        [InlineData(10)]
        [InlineData(-25)]
        public void VerticalAngleIsTheTiltOfTheOrientation(double tilt)
        {
            var host = new StaticsHostModels("Flybar", DualPinpoints, "HDL30-A", "HDL30-A");
            var verticalAngle = new VerticalAngleFactory().Create(host.Orientation);
            var changes = 0;
            // The handler counts Changed events; one tilt must raise exactly one.
            verticalAngle.Changed += () => changes++;

            host.SetTilt(tilt);

            Assert.Equal(tilt, verticalAngle.VerticalAngleDegree, 6);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void GroundframeBoxesAreCalculatedWithTheKartTable()
        {
            // Only checks that a result in the range 0.01 to 1000 comes back for these box types.
            var result = StaticCalculationsWrapper.GetStaticState(
                new[] { BoxType.TTL55GF, BoxType.TTL55GF }, new[] { 0.0, 2 }, FlybarType.Default, 0, PickupConfiguration.Single, Position.Default);

            Assert.InRange(result.LowestSf, 0.01, 1000);
        }

        [Theory]
        [InlineData(2, 3)]
        [InlineData(1, 1)]
        public void CalculationNeedsOneAngleABoxAndTwoBoxes(int boxes, int angles)
        {
            // Two boxes with three angles and a single box both fail: each box needs one angle,
            // and there must be at least two boxes.
            Assert.Throws<ArgumentException>(() => StaticCalculationsWrapper.GetStaticState(
                Enumerable.Repeat(BoxType.HDL30, boxes), new double[angles], FlybarType.Default, 0, PickupConfiguration.Single, Position.Default));
        }

        private static INotifications StartWith(FakeEngine engine, StaticsHostModels host)
        {
            // Uses the real pinpoint, angle and adapter factories, with the fake engine behind
            // StaticCalculation, running on a new UiSynchronizationContext.
            var plugin = new StaticCalculationPluginComposer(
                new PinPointModeFactory(new PinPointTypeMapper()),
                new StaticCalculation(engine, new UiSynchronizationContext(), new FrameAndBoxTypeMapper()),
                new VerticalAngleFactory(),
                new LineArrayMechanicsAdapterFactory());
            host.InjectInto(plugin);
            return plugin.GetModel<INotifications>();
        }

        /// <summary>
        /// Counts requests and kills; with Completes true the result is set before the task is
        /// returned, so the task arrives already done.
        /// </summary>
        private class FakeEngine : IAsyncStaticCalculation
        {
            public double SafetyFactor = 10;
            public bool Completes = true;
            public int Requests;
            public int Kills;

            public IKillableTask<StaticCalculationResult> CalculateAsync(IEnumerable<BoxType> boxTypes, IEnumerable<double> splayAngles,
                FlybarType flybarType, double verticalAngle, PickupConfiguration pickupPointConfig, Position positionOfFirstBox)
            {
                Requests++;
                var task = new FakeTask(this);
                if (Completes)
                {
                    // Only the safety factor is set; the loads keep their defaults.
                    task.Source.SetResult(new StaticCalculationResult(new ArraySolveOutput { Safety_Factor = SafetyFactor }));
                }

                return task;
            }
        }

        private class FakeTask : IKillableTask<StaticCalculationResult>
        {
            private readonly FakeEngine _engine;
            public readonly TaskCompletionSource<StaticCalculationResult> Source = new TaskCompletionSource<StaticCalculationResult>();

            public FakeTask(FakeEngine engine)
            {
                _engine = engine;
            }

            public Task<StaticCalculationResult> Task => Source.Task;

            /// <summary>
            /// Counts the kill and cancels the task; TrySetCanceled does nothing to a task that has
            /// already finished, so killing a completed task only adds to the count.
            /// </summary>
            public void Kill()
            {
                _engine.Kills++;
                Source.TrySetCanceled();
            }
        }
    }
}
