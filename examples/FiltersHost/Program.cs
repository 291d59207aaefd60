// Example host for the Filters plug-in: it does the host's part and no more. It builds the host's models,
// injects them into the plug-in as S4 does and shows the plug-in's panel in a window. WPF: Windows only.
using System;
using System.Linq;
using System.Windows;
using IXVALIN.Filters;
using S4.Plugin.LineArrayMechanics;
using S4.Plugin.SecondaryProperties;
using S4.Plugin.SystemDefinitionFilterData;
using S4.Plugin.UndoHistory;
using S4.Plugin.VirtualDSP.OutputFilters;

namespace FiltersHost
{
    internal static class Program
    {
        /* Rd-Net name and local part of each filter half, as the gll names them */
        private static readonly string[][] LowFrequency = { new[] { "1.1", "1" }, new[] { "2.2", "2" }, new[] { "3.1", "_SET2.2" } };
        private static readonly string[][] HighFrequency = { new[] { "1", "C" }, new[] { "2", "M" }, new[] { "3", "_SET2" }, new[] { "4", "F" } };
        private static readonly string[][] Sub = { new[] { "30", "S30" }, new[] { "40", "S40" } };
        private static readonly string[] Boxes = { "HDL50-A", "HDL50-A", "HDL50-A", "HDL38-AS" };

        [STAThread]
        private static void Main()
        {
            var filterData = new SystemDefinitionFilterData(
                new FilterSet(LowFrequency.SelectMany(lf => HighFrequency.Select(hf => NewFilter(lf, hf))).ToList()),
                new FilterSet(Sub.Select(l => NewFilter(l, new[] { "-", "-" })).ToList()));
            var channels = new OutputChannels();
            channels.Channels.AddRange(Boxes.Select((l, i) => new ChannelInfo(i, 0)));
            var lineArray = new LineArray { Elements = new[] { "HDL50-A Flybar" }.Concat(Boxes).Select(l => new Element(l, 0)) };

            var plugin = new IxvalinFiltersPluginInstance();
            plugin.InjectModel<ISystemDefinitionFilterData>(filterData);
            plugin.InjectModel<IOutputChannelsAccess>(channels);
            plugin.InjectModel<IOutputFilterAccess>(new OutputFilterStage());
            plugin.InjectModel<IUndoHistory>(new UndoHistory());
            plugin.InjectModel<ILineArrayMechanics>(lineArray);

            var controller = plugin.CreateController<ISecondaryPropertiesController>();
            var window = new Window { Title = controller.Title, Content = controller.GetWpfView(), Width = 320, SizeToContent = SizeToContent.Height };
            new Application().Run(window);
        }

        private static Filter NewFilter(string[] lowFrequency, string[] highFrequency)
        {
            var typeId = "LF" + lowFrequency[0] + "_HF" + highFrequency[0];
            return new Filter("LF_RDN" + lowFrequency[0] + "_LOC" + lowFrequency[1] + "_HF_RDN" + highFrequency[0] + "_LOC" + highFrequency[1], typeId, typeId);
        }
    }
}
