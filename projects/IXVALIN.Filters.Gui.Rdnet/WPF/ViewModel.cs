using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IXVALIN.Filters.Gui.WPF
{
	/// <summary>
	/// Base of the view models: tells the WPF bindings about each change of a property.
	/// </summary>
	public abstract class ViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Sets the field and tells the bindings, if the value is new; returns whether it was.
		/// </summary>
		protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// The static Equals also handles null. An unchanged value sends no notification and
			// returns false, which is what keeps the callers' Changed events from firing on
			// repeated writes.
			if (Equals(field, value))
			{
				return false;
			}

			field = value;
			// propertyName is the calling property unless a caller passes another name.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			return true;
		}
	}
}
