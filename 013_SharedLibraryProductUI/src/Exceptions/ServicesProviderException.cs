/*
 * Adds nothing to Exception; CloudDestinationControlVm catches this type when opening a folder
 * fails.
 */
using System;

namespace SharedLibrary.Product.UI.Exceptions
{
	public class ServicesProviderException : Exception
	{
		public ServicesProviderException() { }

		public ServicesProviderException(string message) : base(message) { }

		public ServicesProviderException(string message, Exception innerException) : base(message, innerException) { }
	}
}
