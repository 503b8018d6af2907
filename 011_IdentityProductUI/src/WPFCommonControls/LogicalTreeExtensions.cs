using System.Windows;

namespace WPFCommonControls
{
	/// <summary>
	/// Searches of the logical tree.
	/// </summary>
	public static class LogicalTreeExtensions
	{
		/// <summary>
		/// Returns the first logical descendant of type T, depth first, or null.
		/// </summary>
		public static T FindChildInLogicalTree<T>(this DependencyObject obj) where T : class
		{
			foreach (var child in LogicalTreeHelper.GetChildren(obj))
			{
				var found = child as T;
				var depObj = child as DependencyObject;
				if (found == null && depObj != null)
				{
					found = depObj.FindChildInLogicalTree<T>();
				}
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
