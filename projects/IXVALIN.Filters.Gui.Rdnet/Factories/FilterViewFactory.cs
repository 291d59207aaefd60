using IXVALIN.Filters.Gui.Interfaces;
using IXVALIN.Filters.Gui.WPF;

namespace IXVALIN.Filters.Gui.Factories
{
	/// <summary>
	/// Factory responsible for creating the <see cref="IFilterView" />
	/// </summary>
	public class FilterViewFactory : IFilterViewFactory
	{
		static FilterViewFactory()
		{
			// The static constructor runs before Instance is first read, so a default factory is
			// present until InjectFactory replaces it.
			Instance = new FilterViewFactory();
		}

		public IFilterView Create()
		{
			// Every call returns a new view model; nothing is cached.
			return new FilterViewModel();
		}

		#region Singleton

		/// <summary>
		/// Gets the singleton
		/// </summary>
		public static IFilterViewFactory Instance { get; private set; }

		/// <summary>
		/// Resets the singletons (protected against SetUp() methods in test)
		/// </summary>
		public static void InjectFactory(IFilterViewFactory factory)
		{
			Instance = factory;
		}
		#endregion
	}
}
