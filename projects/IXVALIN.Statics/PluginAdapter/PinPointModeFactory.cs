/*
 * Creates a new PinpointMode on every call; all instances share the one pin point mapper given to
 * the constructor.
 */
namespace IXVALIN.Statics.PluginAdapter
{
    internal class PinPointModeFactory : IPinPointModeFactory
    {
        private readonly IPinPointTypeMapper _pinPointTypeMapper;

        public PinPointModeFactory(IPinPointTypeMapper pinPointTypeMapper)
        {
            _pinPointTypeMapper = pinPointTypeMapper;
        }

        public IPinpointModeWithInjection Create()
        {
            return new PinpointMode(_pinPointTypeMapper);
        }
    }
}
