/*
 * Adds nothing to Exception; its three constructors forward the message and inner exception to the
 * base.
 */
using System;

namespace SharedLibrary.Product.UI.Exceptions
{
	public class DownloadFailedException : Exception
	{
		public DownloadFailedException() { }

		public DownloadFailedException(string message) : base(message) { }

		public DownloadFailedException(string message, Exception innerException) : base(message, innerException) { }
	}
}
