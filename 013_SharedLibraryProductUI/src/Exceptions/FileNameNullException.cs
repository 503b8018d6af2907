/*
 * Adds nothing to Exception; its three constructors forward the message and inner exception to the
 * base.
 */
using System;

namespace SharedLibrary.Product.UI.Exceptions
{
	public class FileNameNullException : Exception
	{
		public FileNameNullException() { }

		public FileNameNullException(string message) : base(message) { }

		public FileNameNullException(string message, Exception innerException) : base(message, innerException) { }
	}
}
