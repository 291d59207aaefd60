/*
 * Builds the host models and the Filters plug-in's model and operations around them, so a test can
 * run an operation and read the result back from the model or from OutputFilters. The first filter
 * set is the cross product of three low-frequency and four high-frequency halves, which gives
 * twelve filters; the second set holds the two sub filters. Every operation shares one Model and
 * one SetFilterOperation. The constructor sends no transfer function, so a channel appears in
 * OutputFilters only after an operation sets it.
 */
using System.Collections.Generic;
using System.Linq;
using IXVALIN.Filters.Filter;
using IXVALIN.Filters.Model;
using IXVALIN.Filters.Operations;
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.SystemDefinitionFilterData;
using S4.Plugin.VirtualDSP.OutputFilters;
using Filter = S4.Plugin.SystemDefinitionFilterData.Filter;

namespace IXVALIN.Tests
{
    /// <summary>
    /// The host's models for the Filters plug-in, and the plug-in's model and operations joined as
    /// IxvalinFiltersPluginInstance and FiltersControllerFactory join them. Each transfer function is the
    /// TypeId of its filter. LF filters 1.1 (local 1), 2.2 (local 2) and 3.1 (local: use 2.2); HF filters
    /// 1 (local C), 2 (local M), 3 (local: use 2) and 4 (local F); sub filters 30 and 40.
    /// </summary>
    internal class FiltersHostModels
    {
        /// <summary>
        /// NewFilter takes index 0 of each pair as the Rd-Net name and index 1 as the local part.
        /// </summary>
        private static readonly string[][] LowFrequency = { new[] { "1.1", "1" }, new[] { "2.2", "2" }, new[] { "3.1", "_SET2.2" } };
        private static readonly string[][] HighFrequency = { new[] { "1", "C" }, new[] { "2", "M" }, new[] { "3", "_SET2" }, new[] { "4", "F" } };

        /// <summary>
        /// Sub filters use "-" for both high-frequency parts, so sub 30 gets the TypeId "LF30_HF-".
        /// </summary>
        public readonly SystemDefinitionFilterData FilterData = new SystemDefinitionFilterData(
            new FilterSet(LowFrequency.SelectMany(lf => HighFrequency.Select(hf => NewFilter(lf, hf))).ToList()),
            new FilterSet(new[] { NewFilter(new[] { "30", "S30" }, new[] { "-", "-" }), NewFilter(new[] { "40", "S40" }, new[] { "-", "-" }) }));
        public readonly OutputChannels Channels = new OutputChannels();
        public readonly OutputFilterStage OutputFilters = new OutputFilterStage();
        public readonly LineArray LineArray = new LineArray();

        public readonly IFilterConverter FilterConverter = new FilterConverter();
        public readonly AvailableDisplayFilters AvailableDisplayFilters;
        public readonly IndexToRdnetDisplayNameMap IndexMap;
        public readonly IModel Model;
        public readonly SynchronizeModelToNumberOfChannelsOperation SynchronizeOperation;
        public readonly ChangeFilterSetTypeOperation ChangeFilterSetType;
        public readonly ChangeLowFrequencyFilterOperation ChangeLowFrequencyFilter;
        public readonly ChangeHighFrequencyFilterOperation ChangeHighFrequencyFilter;
        public readonly ChangeSubFrequencyFilterOperation ChangeSubFrequencyFilter;
        public readonly LiftHighFrequencyFiltersOperation LiftHighFrequencyFilters;

        /// <summary>A flybar, then one box an output channel; HDL38-AS is a sub.</summary>
        public FiltersHostModels(params string[] boxes)
        {
            // The flybar is element 0, so box i is element i + 1 while its channel is i.
            LineArray.Elements = new[] { "HDL50-A Flybar" }.Concat(boxes).Select(l => new Element(l, 0));
            Channels.Channels.AddRange(boxes.Select((l, i) => new ChannelInfo(i, 0)));

            AvailableDisplayFilters = new AvailableDisplayFilters(FilterData, FilterConverter);
            var setFilterOperation = new SetFilterOperation(FilterConverter, FilterData, OutputFilters);
            // As the tests show, the last available low-frequency filter is 1.1 and the last sub
            // filter is 40, so a first operation sends LF1.1_HF1 to boxes and LF40_HF- to subs.
            Model = new Model(LineArray, AvailableDisplayFilters.LowFrequencyFilters.Last().DisplayNameRdnet,
                AvailableDisplayFilters.SubFrequencyFilters.Last().DisplayNameRdnet);
            // Every channel starts on the first high-frequency filter, "1".
            Model.AppendHighFrequencyFilters(Channels.ChannelInfos
                .Select(l => new Filters.Model.Filter(AvailableDisplayFilters.HighFrequencyFilters.First().DisplayNameRdnet)));
            // One lift state per high-frequency filter, all 0 at start.
            Model.HighFrequencyFiltersLiftState = Enumerable.Repeat(0, Model.HighFrequencyFilters.Count).ToList();
            SynchronizeOperation = new SynchronizeModelToNumberOfChannelsOperation(Channels, AvailableDisplayFilters, setFilterOperation, Model);

            IndexMap = new IndexToRdnetDisplayNameMap(AvailableDisplayFilters);
            ChangeFilterSetType = new ChangeFilterSetTypeOperation(AvailableDisplayFilters, IndexMap, Model, setFilterOperation);
            ChangeLowFrequencyFilter = new ChangeLowFrequencyFilterOperation(Model, setFilterOperation);
            ChangeHighFrequencyFilter = new ChangeHighFrequencyFilterOperation(IndexMap, Model, setFilterOperation);
            ChangeSubFrequencyFilter = new ChangeSubFrequencyFilterOperation(Model, setFilterOperation);
            LiftHighFrequencyFilters = new LiftHighFrequencyFiltersOperation(IndexMap, Model, setFilterOperation);
        }

        /// <summary>
        /// Rd-Net names of the high-frequency filters, in channel order.
        /// </summary>
        public IEnumerable<string> HighFrequencyFilters => Model.HighFrequencyFilters.Select(l => l.RdnetDisplayName);

        /// <summary>
        /// Reads channels 0 to Count - 1 by index, so it needs a transfer function for each of
        /// them.
        /// </summary>
        public IEnumerable<object> TransferFunctions => Enumerable.Range(0, Channels.Channels.Count).Select(l => OutputFilters.TransferFunctions[l]);

        /// <summary>The filter, named from Rd-Net name and local part of each half as the gll names it.</summary>
        private static Filter NewFilter(string[] lowFrequency, string[] highFrequency)
        {
            // Example: the halves ("3.1", "_SET2.2") and ("3", "_SET2") give the TypeId
            // "LF3.1_HF3" and the name "LF_RDN3.1_LOC_SET2.2_HF_RDN3_LOC_SET2".
            var typeId = "LF" + lowFrequency[0] + "_HF" + highFrequency[0];
            return new Filter("LF_RDN" + lowFrequency[0] + "_LOC" + lowFrequency[1] + "_HF_RDN" + highFrequency[0] + "_LOC" + highFrequency[1], typeId, typeId);
        }
    }
}
