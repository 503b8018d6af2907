/*
 * Sets a WPF mouse cursor override on construction and clears it on Dispose, so a using block
 * shows a temporary cursor.
 */
using System;
using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.Editor
{
	public class DisposableOverrideCursor : IDisposable
	{
		public DisposableOverrideCursor(Cursor cursor)
		{
			Mouse.OverrideCursor = cursor;
		}

		~DisposableOverrideCursor()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!_isDisposed)
			{
				// Only an explicit Dispose clears the override; the finalizer path just marks the
				// object disposed.
				if(disposing)
					Mouse.OverrideCursor = null;
				_isDisposed = true;
			}
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}
		#endregion

		private bool _isDisposed;
	}
}
