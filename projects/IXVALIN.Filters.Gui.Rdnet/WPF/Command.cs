using System;
using System.Windows.Input;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Gui.WPF
{
	/// <summary>
	/// A command that a button of the view runs.
	/// </summary>
	internal class Command : ICommand
	{
		private readonly Action _execute;

		public Command(Action execute)
		{
			Throw.IfNull(execute, "execute");
			_execute = execute;
		}

		/// <summary>
		/// CanExecute always returns true, so there is never a change to report and handlers are
		/// not stored.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			_execute();
		}
	}
}
