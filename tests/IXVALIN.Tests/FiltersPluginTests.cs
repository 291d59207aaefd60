/*
 * Drives the Filters plug-in through its plug-in instance and through the operations that
 * FiltersHostModels wires, checking model state, lift states and the transfer functions sent per
 * channel. The tests cover model injection, switching between Rd-Net and local sets, changing
 * filters, lifting, channel-count changes, persistence and gll name conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Filters;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.Persistence;
using S4.Plugin.SecondaryProperties;
using S4.Plugin.SystemDefinitionFilterData;
using S4.Plugin.UndoHistory;
using S4.Plugin.VirtualDSP.OutputFilters;
using Xunit;

namespace IXVALIN.Tests
{
    public class FiltersPluginTests
    {
        /// <summary>
        /// The box type the host models treat as a sub; its channel sends a sub filter, not a
        /// low/high pair.
        /// </summary>
        private const string Sub = "HDL38-AS";

        [Fact]
        public void BeforeAllModelsAreInjectedControllerAndModelNameTheMissingOnes()
        {
            var host = new FiltersHostModels("HDL50-A");
            var plugin = new IxvalinFiltersPluginInstance();
            plugin.InjectModel<ISystemDefinitionFilterData>(host.FilterData);
            plugin.InjectModel<IUndoHistory>(new UndoHistory());
            plugin.InjectModel<ILineArrayMechanics>(host.LineArray);

            // Only the two output models are missing here, and the message ends by naming both.
            var error = Assert.Throws<InvalidOperationException>(() => plugin.CreateController<ISecondaryPropertiesController>());
            Assert.EndsWith("The following models were not injected: IOutputChannelsAccess, IOutputFilterAccess", error.Message);
            // Persistent data is refused with InvalidOperationException while models are missing,
            // but a model the plug-in never gives is refused with NotSupportedException.
            Assert.Throws<InvalidOperationException>(() => plugin.GetModel<IPersistentData>());
            Assert.Throws<NotSupportedException>(() => plugin.GetModel<ILineArrayMechanics>());

            var withoutHostModels = new IxvalinFiltersPluginInstance();
            withoutHostModels.InjectModel<ISystemDefinitionFilterData>(host.FilterData);
            withoutHostModels.InjectModel<IOutputChannelsAccess>(host.Channels);
            withoutHostModels.InjectModel<IOutputFilterAccess>(host.OutputFilters);
            error = Assert.Throws<InvalidOperationException>(() => withoutHostModels.CreateController<ISecondaryPropertiesController>());
            Assert.Contains("The following models were not injected: IUndoHistory, ILineArrayMechanics", error.Message);
        }

        [Fact]
        public void SwitchingToLocalReplacesFiltersWithoutLocalTwinAndBackKeepsThem()
        {
            var host = new FiltersHostModels("HDL50-A", "HDL50-A", Sub);
            // Start state: low filter 3.1, whose local twin is 2.2; channel 0 on high filter 3,
            // whose local twin is 2; channel 1 on 4, which has its own local part; channel 2 is
            // the sub.
            host.ChangeLowFrequencyFilter.Execute("3.1");
            host.ChangeHighFrequencyFilter.Execute(host.Model.HighFrequencyFilters[0], "3");
            host.ChangeHighFrequencyFilter.Execute(host.Model.HighFrequencyFilters[1], "4");

            // Filters with no local part are replaced: 3.1 by 2.2 and 3 by 2, while 4 and the
            // sub's 1 stay. Lift states become indexes in the local list 1, 2, 4, which gives 1,
            // 2, 0.
            host.ChangeFilterSetType.Execute(FilterSetTypes.Local);

            Assert.Equal(FilterSetTypes.Local, host.Model.FilterSetType.Type);
            Assert.Equal("2.2", host.Model.LowFrequencyFilter.RdnetDisplayName);
            Assert.Equal(new[] { "2", "4", "1" }, host.HighFrequencyFilters);
            Assert.Equal(new object[] { "LF2.2_HF2", "LF2.2_HF4", "LF40_HF-" }, host.TransferFunctions);
            Assert.Equal(new[] { 1, 2, 0 }, host.Model.HighFrequencyFiltersLiftState);

            // Going back keeps the filters and only re-indexes them in the Rd-Net list 1 to 4, so
            // "4" becomes 3.
            host.ChangeFilterSetType.Execute(FilterSetTypes.Rdnet);

            Assert.Equal(new[] { "2", "4", "1" }, host.HighFrequencyFilters);
            Assert.Equal(new[] { 1, 3, 0 }, host.Model.HighFrequencyFiltersLiftState);
        }

        [Fact]
        public void LowFrequencyFilterIsSentWithTheHighFrequencyFilterOfEachBoxButSubs()
        {
            var host = new FiltersHostModels("HDL50-A", "HDL50-A", Sub);

            // A low-filter change resends every box with its own high filter and leaves the sub on
            // LF40_HF-.
            host.ChangeLowFrequencyFilter.Execute("2.2");

            Assert.Equal("2.2", host.Model.LowFrequencyFilter.RdnetDisplayName);
            Assert.Equal(new object[] { "LF2.2_HF1", "LF2.2_HF1", "LF40_HF-" }, host.TransferFunctions);
        }

        [Fact]
        public void HighFrequencyFilterOfOneBoxIsSentWithItsLowFrequencyFilter()
        {
            var host = new FiltersHostModels("HDL50-A", "HDL50-A", Sub);

            // Channel 2 is the sub, so its high filter changes to 2 in the model while its
            // transfer stays LF40_HF-; channel 0 is left alone and gets no entry at all.
            host.ChangeHighFrequencyFilter.Execute(host.Model.HighFrequencyFilters[1], "4");
            host.ChangeHighFrequencyFilter.Execute(host.Model.HighFrequencyFilters[2], "2");

            Assert.Equal(new[] { "1", "4", "2" }, host.HighFrequencyFilters);
            Assert.Equal(new Dictionary<int, object> { { 1, "LF1.1_HF4" }, { 2, "LF40_HF-" } }, host.OutputFilters.TransferFunctions);
            Assert.Equal(new[] { 0, 3, 1 }, host.Model.HighFrequencyFiltersLiftState);
            // A filter object that is not one of the model's own is refused, even though its name
            // matches channel 0.
            Assert.Throws<ArgumentException>(() => host.ChangeHighFrequencyFilter.Execute(new Filters.Model.Filter("1"), "2"));
        }

        [Fact]
        public void SubFilterComesFromTheSecondFilterSetAndGoesToSubBoxesOnly()
        {
            var host = new FiltersHostModels("HDL50-A", Sub, "HDL50-A");

            host.ChangeSubFrequencyFilter.Execute("30");

            Assert.Equal(new[] { "30", "40" }, host.AvailableDisplayFilters.SubFrequencyFilters.Select(l => l.DisplayNameRdnet));
            Assert.Equal(new object[] { "LF1.1_HF1", "LF30_HF-", "LF1.1_HF1" }, host.TransferFunctions);
            Assert.True(host.Model.HasSub());
            // IsSub counts boxes from 0 without the flybar, so index 1 is the sub, and index 3,
            // past the last box, gives false.
            Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(0, 4).Select(host.Model.IsSub));
            Assert.False(new FiltersHostModels("HDL50-A", "HDL50-A").Model.HasSub());
        }

        [Fact]
        public void LiftsWalkTheFiltersOfTheActiveSetInOrder()
        {
            var host = new FiltersHostModels("HDL50-A");

            // The Rd-Net low list runs 3.1, 2.2, 1.1 and the high list runs 1 to 4. Each local
            // list drops the filter that has no local part and closes up the indexes.
            Assert.Equal(new[] { "3.1", "2.2", "1.1" }, Walk(host.IndexMap.LowFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap));
            Assert.Equal(new[] { "2.2", "1.1" }, Walk(host.IndexMap.LowFrequencyLocalFilterSetIndexToRdnetDisplayNameMap));
            Assert.Equal(new[] { "1", "2", "3", "4" }, Walk(host.IndexMap.HighFrequencyRdnetFilterSetIndexToRdnetDisplayNameMap));
            Assert.Equal(new[] { "1", "2", "4" }, Walk(host.IndexMap.HighFrequencyLocalFilterSetIndexToRdnetDisplayNameMap));
        }

        [Fact]
        public void LiftingMovesAllHighFrequencyFiltersAndStopsAtTheTop()
        {
            var host = new FiltersHostModels("HDL50-A", "HDL50-A", Sub);
            // Channel 1 starts on 3 (index 2) and the others on 1; the sub's filter lifts too,
            // though its transfer stays LF40_HF-.
            host.ChangeHighFrequencyFilter.Execute(host.Model.HighFrequencyFilters[1], "3");

            // Each lift up moves every filter one index up the active list: 1 goes to 2, and 3
            // goes to 4.
            host.LiftHighFrequencyFilters.LiftUp();

            Assert.Equal(new[] { "2", "4", "2" }, host.HighFrequencyFilters);
            Assert.Equal(new object[] { "LF1.1_HF2", "LF1.1_HF4", "LF40_HF-" }, host.TransferFunctions);
            Assert.Equal(1, host.Model.HighFrequencyLiftCounter);

            host.LiftHighFrequencyFilters.LiftUp();
            Assert.Equal(new[] { "3", "4", "3" }, host.HighFrequencyFilters);

            // Channel 1 was held at the top, 4, on the second lift, yet two lifts down bring it
            // back to 3, its starting filter, and not to 2.
            host.LiftHighFrequencyFilters.LiftDown();
            host.LiftHighFrequencyFilters.LiftDown();

            Assert.Equal(new[] { "1", "3", "1" }, host.HighFrequencyFilters);
            Assert.Equal(new[] { 0, 2, 0 }, host.Model.HighFrequencyFiltersLiftState);
            Assert.Equal(0, host.Model.HighFrequencyLiftCounter);
        }

        [Fact]
        public void OutputCountChangeKeepsOneHighFrequencyFilterPerChannel()
        {
            var host = new FiltersHostModels("HDL50-A", "HDL50-A");
            host.ChangeLowFrequencyFilter.Execute("2.2");
            host.Channels.Channels.Add(new ChannelInfo(2, 0));

            host.SynchronizeOperation.PerformActionsBeforeChange();
            host.SynchronizeOperation.PerformActionsAfterChange();

            // The new channel gets filter 1 with lift state 0 and is sent with the current low
            // filter, as LF2.2_HF1.
            Assert.Equal(new[] { "1", "1", "1" }, host.HighFrequencyFilters);
            Assert.Equal("LF2.2_HF1", host.OutputFilters.TransferFunctions[2]);
            Assert.Equal(new[] { 0, 0, 0 }, host.Model.HighFrequencyFiltersLiftState);

            host.Channels.Channels.RemoveRange(1, 2);
            host.SynchronizeOperation.PerformActionsAfterChange();

            Assert.Single(host.Model.HighFrequencyFilters);
            Assert.Single(host.Model.HighFrequencyFiltersLiftState);
        }

        [Fact]
        public void MoreThanOneChannelPerBoxIsRefused()
        {
            var host = new FiltersHostModels("HDL50-A");
            host.Channels.Channels.Add(new ChannelInfo(0, 1));

            // A second channel on box 0 makes synchronizing throw a plain Exception, and the model
            // keeps its single filter.
            var error = Assert.Throws<Exception>(() => host.SynchronizeOperation.PerformActionsAfterChange());

            Assert.Equal("Each box must have exactly one input channel!", error.Message);
            Assert.Single(host.Model.HighFrequencyFilters);
        }

        [Fact]
        public void SessionDataRestoresTheFilterSettings()
        {
            var saved = new FiltersHostModels("HDL50-A", "HDL50-A", Sub);
            // Saved state: channel 1 on 4, one lift up (1 goes to 2 while 4 stays at the top),
            // then the local set, then low filter 2.2.
            saved.ChangeHighFrequencyFilter.Execute(saved.Model.HighFrequencyFilters[1], "4");
            saved.LiftHighFrequencyFilters.LiftUp();
            saved.ChangeFilterSetType.Execute(FilterSetTypes.Local);
            saved.ChangeLowFrequencyFilter.Execute("2.2");
            // Set directly on the model, with no operation, to check that the counter round-trips
            // as written.
            saved.Model.LowFrequencyLiftCounter = -1;

            var loaded = new FiltersHostModels("HDL50-A");
            // The loading host has one box, yet all three saved filters come back, so restoring
            // does not fit them to the box count.
            new PersistentData(loaded.Model).Data = new PersistentData(saved.Model).Data;

            Assert.Equal(FilterSetTypes.Local, loaded.Model.FilterSetType.Type);
            Assert.Equal("2.2", loaded.Model.LowFrequencyFilter.RdnetDisplayName);
            Assert.Equal(new[] { "2", "4", "2" }, loaded.HighFrequencyFilters);
            Assert.Equal(saved.Model.HighFrequencyFiltersLiftState, loaded.Model.HighFrequencyFiltersLiftState);
            Assert.Equal(-1, loaded.Model.LowFrequencyLiftCounter);
            Assert.Equal(1, loaded.Model.HighFrequencyLiftCounter);
        }

        [Fact]
        public void GllFilterNamesAreReadAndWritten()
        {
            var converter = new FilterConverter();

            var plain = converter.ConvertFilterDisplayNameToDisplayFilter("LF_RDN1.1_LOC1_HF_RDN3_LOCC");
            // A local part that starts with "_SET" means the filter has no local part of its own
            // and names the Rd-Net filter to switch to.
            var replaced = converter.ConvertFilterDisplayNameToDisplayFilter("LF_RDN3.1_LOC_SET2.2_HF_RDN3_LOC_SET2");

            Assert.Equal(new[] { "1.1", "1", null }, Describe(plain.LowFrequencyFilter));
            Assert.Equal(new[] { "3", "C", null }, Describe(plain.HighFrequencyFilter));
            Assert.Equal(new[] { "3.1", null, "2.2" }, Describe(replaced.LowFrequencyFilter));
            Assert.Equal(new[] { "3", null, "2" }, Describe(replaced.HighFrequencyFilter));
            // Names sent to the host are "LF" + low + "_HF" + high, and a sub uses "-" as its high
            // part.
            Assert.Equal("LF1.1_HF3", converter.ConvertRdnetDisplayNamesToGllInternalName("1.1", "3"));
            Assert.Equal("LF30_HF-", converter.ConvertSubFilterNameToGllInternalName("30"));
        }

        [Fact]
        public void FilterNamesThatDoNotFitAreRefused()
        {
            var host = new FiltersHostModels("HDL50-A");
            var converter = new FilterConverter();
            var unnumbered = new SystemDefinitionFilterData(new FilterSet(new[]
            {
                new S4.Plugin.SystemDefinitionFilterData.Filter("LF_RDN1.1_LOC1_HF_RDN3_LOCC", "LF1.1_HF3", null),
                new S4.Plugin.SystemDefinitionFilterData.Filter("LF_RDNlow_LOC1_HF_RDN3_LOCC", "LFlow_HF3", null)
            }));

            var format = Assert.Throws<ArgumentException>(() => converter.ConvertFilterDisplayNameToDisplayFilter("LF1.1_HF3"));
            Assert.Contains("'LF1.1_HF3' has wrong format", format.Message);
            // The Rd-Net name "low" is not a number, so building the available filters fails and
            // carries the number check as the inner exception.
            var sorting = Assert.Throws<InvalidOperationException>(() => new AvailableDisplayFilters(unnumbered, converter));
            Assert.StartsWith("All Rdnet display names must be numbers!", Assert.IsType<ArgumentException>(sorting.InnerException).Message);
            Assert.Throws<InvalidOperationException>(() => new AvailableDisplayFilters(new SystemDefinitionFilterData(), converter));
            // An unknown low filter fails with the TypeId it looked for, which is built with
            // channel 0's high filter, 1.
            var missing = Assert.Throws<ArgumentException>(() => host.ChangeLowFrequencyFilter.Execute("9.9"));
            Assert.EndsWith("with id: LF9.9_HF1", missing.Message);
        }

        private static IEnumerable<string> Walk(IXVALIN.Utils.BidirectionalMap<int, string> map)
        {
            // Reads keys 0 to Count - 1, so it expects the map's keys to run from 0 without gaps.
            return Enumerable.Range(0, map.Count).Select(map.GetByKey);
        }

        private static string[] Describe(DisplayFilter filter)
        {
            return new[] { filter.DisplayNameRdnet, filter.DisplayNameLocal.Value, filter.FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal.Value };
        }
    }
}
