// Stand-in for the S4 host: the operation it runs around a change of the virtual DSP's output count.
namespace S4.Plugin.VDSP.ChangeOutCountOp
{
    public interface IChangeOutputsOperation
    {
        void PerformActionsBeforeChange();
        void PerformActionsAfterChange();
    }
}
