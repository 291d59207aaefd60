// Stand-in for the S4 host: the data a plug-in keeps in the session file.
namespace S4.Plugin.Persistence
{
    public interface IPersistentData
    {
        byte[] Data { get; set; }
    }
}
