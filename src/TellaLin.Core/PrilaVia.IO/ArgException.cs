using System;

namespace PrilaVia.IO
{
	/// <summary>
	/// A command-line argument that is unknown or lacks its value; Argument is the argument as given.
	/// </summary>
	public class ArgException : Exception
	{
		public ArgException(string message, string argument) : base(message)
		{
			Argument = argument;
		}

		public string Argument { get; }
	}
}
