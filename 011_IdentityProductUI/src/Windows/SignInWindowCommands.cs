/*
 * Defines routed commands for the sign-in window. Each has empty display text, a short name, and
 * this class as owner. A command has effect only where a CommandBinding handles it along the
 * routing path.
 */
using System.Windows.Input;

namespace Identity.Product.UI.Windows
{
	public static class SignInWindowCommands
	{
		public static readonly ICommand BackCommand = new RoutedUICommand(
			string.Empty,
			"backcmd",
			typeof(SignInWindowCommands));

		public static readonly ICommand CancelCommand = new RoutedUICommand(
			string.Empty,
			"cancelcmd",
			typeof(SignInWindowCommands));

		public static readonly ICommand CancelEnterKeyCommand = new RoutedUICommand(
			string.Empty,
			"cancelkeycmd",
			typeof(SignInWindowCommands));

		/// <summary>
		/// SignInViewModel executes this with a null parameter after a successful refresh, or when
		/// there is no controller or no sign-in.
		/// </summary>
		public static readonly ICommand CloseCommand = new RoutedUICommand(
			string.Empty,
			"closecmd",
			typeof(SignInWindowCommands));

		public static readonly ICommand InternalAnchorCommand = new RoutedUICommand(
			string.Empty,
			"anchorcmd",
			typeof(SignInWindowCommands));

		public static readonly ICommand PriorViewCommand = new RoutedUICommand(
			string.Empty,
			"priorcmd",
			typeof(SignInWindowCommands));
	}
}
