// Stand-in for the S4 host: the virtual DSP's output channels and its output filter stage.
using System.Collections.Generic;

namespace S4.Plugin.VirtualDSP.OutputFilters
{
    public interface IChannelInfo
    {
        int BoxIndex { get; }
        int InputIndex { get; }
    }

    public interface IOutputChannelsAccess
    {
        IReadOnlyList<IChannelInfo> ChannelInfos { get; }
    }

    public interface IOutputFilterAccess
    {
        void SetFilter(int boxIndex, object transferFunction);
    }

    public class ChannelInfo : IChannelInfo
    {
        public ChannelInfo(int boxIndex, int inputIndex)
        {
            BoxIndex = boxIndex;
            InputIndex = inputIndex;
        }

        public int BoxIndex { get; }
        public int InputIndex { get; }
    }

    public class OutputChannels : IOutputChannelsAccess
    {
        public List<IChannelInfo> Channels { get; } = new List<IChannelInfo>();

        public IReadOnlyList<IChannelInfo> ChannelInfos => Channels;
    }

    public class OutputFilterStage : IOutputFilterAccess
    {
        public Dictionary<int, object> TransferFunctions { get; } = new Dictionary<int, object>();

        public void SetFilter(int boxIndex, object transferFunction)
        {
            TransferFunctions[boxIndex] = transferFunction;
        }
    }
}
