// Example host for the Statics plug-in: it does the host's part and no more. It builds the host's models
// from the command line, injects them into the plug-in as S4 does, and prints the plug-in's notifications
// once the calculation has finished.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using IXVALIN.Statics;
using S4.Plugin;
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.LineArraySuspension;
using S4.Plugin.Notifications;
using S4.Plugin.PositionOrientation;
using S4.Plugin.Units;

namespace StaticsHost
{
    /// <summary>
    /// Turns the command line into a line array, a tilt orientation and a pinpoint selection,
    /// injects them with a kilogram unit system into the statics plug-in, then runs posted work on
    /// this thread until no notification has Progress severity, and prints every notification. The
    /// synchronization context is installed before the plug-in is built, so work posted to the
    /// current context is run by the loop. Fewer than four arguments give exit code 2; otherwise 0.
    /// </summary>
    internal static class Program
    {
        private const string Usage =
            "usage: StaticsHost <frame type> <tilt in degrees> <pinpoint labels, comma separated> <box type>:<splay angle in degrees>...";

        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var uiThread = new HostSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(uiThread);

            var boxes = args.Skip(3).Select(l => l.Split(':')).ToList();
            // The frame element takes the first box's splay, each box takes the next box's splay,
            // and the last box gets null; "HDL50-A:0 HDL50-A:5" gives frame 0°, first box 5°,
            // second box null.
            var elements = new List<IElement> { new Element(args[0], Radians(boxes[0][1])) };
            for (int i = 0; i < boxes.Count; i++)
            {
                elements.Add(new Element(boxes[i][0], i + 1 < boxes.Count ? Radians(boxes[i + 1][1]) : (double?)null));
            }

            var tilt = Radians(args[1]);
            // Half the tilt angle enters the quaternion, as a rotation by the tilt needs; a tilt
            // of 0 gives (1, 0, 0, 0).
            var orientation = new PositionOrientation(new Vector3D(1, 0, 0), new Vector3D(0, 0, 1))
            {
                Orientation = new Quaternion3D(Math.Cos(tilt / 2), 0, -Math.Sin(tilt / 2), 0)
            };

            var plugin = new StaticCalculationPluginComposer();
            plugin.InjectModel<IUnitSystem>(new UnitSystem(new MassUnit("kg", 1)));
            plugin.InjectModel<IPositionOrientation>(orientation);
            plugin.InjectModel<ILineArrayMechanics>(new LineArray { Elements = elements });
            plugin.InjectModel<ILineArraySuspension>(new Suspension
            {
                SelectedPinpoints = args[2].Split(',').Select(l => new Pinpoint(l))
            });

            var notifications = plugin.GetModel<INotifications>();
            // The loop ends only once every Progress notification has gone.
            while (notifications.Items.Any(l => l.Severity == Severity.Progress))
            {
                uiThread.RunNext();
            }

            foreach (var notification in notifications.Items)
            {
                Console.WriteLine(notification.Severity + ": " + notification.Message);
            }

            return 0;
        }

        private static double Radians(string degrees)
        {
            // Invariant culture makes "2.5" parse the same in every locale; "90" gives about
            // 1.5708.
            return double.Parse(degrees, CultureInfo.InvariantCulture) * Math.PI / 180;
        }
    }
}
