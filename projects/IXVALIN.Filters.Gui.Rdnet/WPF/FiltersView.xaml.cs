using System.Windows.Controls;

namespace IXVALIN.Filters.Gui.WPF
{
	/// <summary>
	/// User control for the filters view
	/// </summary>
	public partial class FiltersView : UserControl
	{
		#region Constructors
		
		public FiltersView()
		{
			// Loads the XAML markup; named controls from it are null until this has run.
			InitializeComponent();
		}
		#endregion
	}
}
