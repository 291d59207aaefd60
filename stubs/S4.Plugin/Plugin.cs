// Stand-in for the S4 host: the plug-in contract that S4 loads its plug-ins through.
using System.Collections.Generic;

namespace S4.Plugin
{
    public interface IPluginInstance
    {
        void InjectModel<T>(T model) where T : class;
        T GetModel<T>() where T : class;
        T GetOperation<T>() where T : class;
        T CreateGui<T>() where T : class;
        T CreateController<T>() where T : class;
    }

    public interface IPluginInfo
    {
        IEnumerable<string> MandatoryPluginModules { get; }
        IEnumerable<string> OptionalPluginModules { get; }
    }
}
