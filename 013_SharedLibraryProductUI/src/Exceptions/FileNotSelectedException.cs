/*
 * Adds nothing to Exception beyond its type; the constructors forward the message and inner
 * exception to the base.
 */
using System;

namespace SharedLibrary.Product.UI.Exceptions
{
	public class FileNotSelectedException : Exception
	{
		public FileNotSelectedException() { }

		public FileNotSelectedException(string message) : base(message) { }

		public FileNotSelectedException(string message, Exception innerException) : base(message, innerException) { }
	}
}
