using System;
using System.Diagnostics;

namespace Identity.Product.Logging
{
	/// <summary>
	/// Writes the sign-in screens' log lines to the trace listeners.
	/// </summary>
	public static class Log
	{
		public static void Info(string message)
		{
			Trace.TraceInformation(message);
		}

		public static void Exception(Exception exception)
		{
			Trace.TraceError(exception.ToString());
		}
	}
}
