/*
 * Holds the host models the Statics plug-in reads and changes them as the host would, by
 * rebuilding the array, picking pinpoints or tilting the orientation. The constructor makes
 * UiThread the current synchronization context. WaitForResult calls RunNext on it until no
 * Progress notification is left, so the test decides when queued UI work runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using S4.Plugin;
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.LineArraySuspension;
using S4.Plugin.Notifications;
using S4.Plugin.PositionOrientation;
using S4.Plugin.Units;

namespace IXVALIN.Tests
{
    /// <summary>The host's models for the Statics plug-in, and its UI thread, set as the current one.</summary>
    internal class StaticsHostModels
    {
        public readonly HostSynchronizationContext UiThread = new HostSynchronizationContext();
        public readonly UnitSystem Units = new UnitSystem(new MassUnit("kg", 1));
        public readonly PositionOrientation Orientation = new PositionOrientation(new Vector3D(1, 0, 0), new Vector3D(0, 0, 1));
        public readonly LineArray LineArray = new LineArray();
        public readonly Suspension Suspension = new Suspension();

        public StaticsHostModels(string frame, string pinpoints, params string[] boxes)
        {
            SynchronizationContext.SetSynchronizationContext(UiThread);
            SetArray(frame, 2, boxes);
            SetPinpoints(pinpoints);
        }

        public void SetArray(string frame, double splayDegrees, params string[] boxes)
        {
            var types = new[] { frame }.Concat(boxes).ToList();
            // Every element but the last gets splayDegrees in radians as its angle to the next
            // element, and the last gets null. A frame and two boxes at 2 give about 0.0349,
            // 0.0349 and null.
            LineArray.Elements = types.Select((l, i) =>
                new Element(l, i + 1 < types.Count ? splayDegrees * Math.PI / 180 : (double?)null));
        }

        public void SetPinpoints(string labels)
        {
            // Empty entries are dropped, so "" selects no pinpoints.
            Suspension.SelectedPinpoints = labels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => new Pinpoint(l));
        }

        public void SetTilt(double degrees)
        {
            // Uses half the tilt in radians, degrees·π/360, as a rotation quaternion does; the
            // vertical-angle test reads the same degrees back.
            var half = degrees * Math.PI / 360;
            Orientation.Orientation = new Quaternion3D(Math.Cos(half), 0, -Math.Sin(half), 0);
        }

        public void InjectInto(IPluginInstance plugin)
        {
            plugin.InjectModel<IUnitSystem>(Units);
            plugin.InjectModel<IPositionOrientation>(Orientation);
            plugin.InjectModel<ILineArrayMechanics>(LineArray);
            plugin.InjectModel<ILineArraySuspension>(Suspension);
        }

        public List<INotification> WaitForResult(INotifications notifications)
        {
            // If no item ever leaves Progress, this loop does not end.
            while (notifications.Items.Any(l => l.Severity == Severity.Progress))
            {
                UiThread.RunNext();
            }

            return notifications.Items.ToList();
        }
    }
}
