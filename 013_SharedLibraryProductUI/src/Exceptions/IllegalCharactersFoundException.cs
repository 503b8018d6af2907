/*
 * Adds nothing to Exception beyond its type; the three constructors forward the message and inner
 * exception to the base.
 */
using System;

namespace SharedLibrary.Product.UI.Exceptions
{
	public class IllegalCharactersFoundException : Exception
	{
		public IllegalCharactersFoundException() { }

		public IllegalCharactersFoundException(string message) : base(message) { }

		public IllegalCharactersFoundException(string message, Exception innerException) : base(message, innerException) { }
	}
}
