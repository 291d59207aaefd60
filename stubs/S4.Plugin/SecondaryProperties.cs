// Stand-in for the S4 host: the secondary properties panel that shows a plug-in's controller.
namespace S4.Plugin.SecondaryProperties
{
    public enum UiFramework
    {
        Forms,
        Wpf
    }

    public interface ISecondaryPropertiesController
    {
        object GetFormsView();
        object GetWpfView();
        UiFramework SupportedFrameworks { get; }
        string Title { get; }
    }
}
