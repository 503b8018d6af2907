using System;
using Microsoft.Expression.Interactivity.Core;

namespace SharedLibrary.Product.UI
{
	//this class doesn't do anything, it is only here to trick NuGet into adding the following assemblies to the packages.config
	//Then all those packages will have to show up in the .csproj file since they are now required packages
	public class InteropNuGetPackageResolver
	{
		public Type Reference { get; set; }

		public InteropNuGetPackageResolver()
		{
			// The typeof reference to ActionCommand makes this assembly reference
			// Microsoft.Expression.Interactions at compile time.
			Reference = typeof(ActionCommand);
		}
	}
}
