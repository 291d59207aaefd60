using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Gui.WPF;

namespace IXVALIN.Filters.Gui.Factories
{
	/// <summary>
	/// Factory responsible for creating the <see cref="IFiltersView" />
	/// </summary>
	public class FiltersViewFactory : IFiltersViewFactory
	{
		static FiltersViewFactory()
		{
			// The static constructor runs before Instance is first read, so a default factory
			// exists until InjectFactory swaps it.
			Instance = new FiltersViewFactory();
		}

		public IFiltersView Create()
		{
			// Every call returns a new view model, never a shared one.
			return new FiltersViewModel();
		}

		#region Singleton

		/// <summary>
		/// Gets the singleton
		/// </summary>
		public static IFiltersViewFactory Instance
		{
			get;
			private set;
		}

		/// <summary>
		/// Resets the singletons (protected against SetUp() methods in test)
		/// </summary>
		public static void InjectFactory(IFiltersViewFactory factory)
		{
			Instance = factory;
		}
		#endregion
	}
}
