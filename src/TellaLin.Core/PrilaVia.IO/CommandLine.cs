using System;
using System.Collections.Generic;

namespace PrilaVia.IO
{
	/// <summary>
	/// Parses "/name" commands and "/name=value" (or "/name:value") arguments, names without regard to
	/// case, and calls the handler of each in the order given.
	/// </summary>
	public class CommandLine
	{
		public Dictionary<string, IParameter> KnownParameters { get; } = new Dictionary<string, IParameter>(StringComparer.OrdinalIgnoreCase);

		public void AddCommand(string name, PrilaVia.Utils.Action command, string helpText) =>
			KnownParameters[name] = new Parameter(name, helpText, value => command(), false);

		public void AddArgument(string name, ArgumentDelegate argument, string helpText) =>
			KnownParameters[name] = new Parameter(name, helpText, value => argument(value), true);

		/// <summary>
		/// Throws ArgException for an argument without / or -, an unknown name, or an argument without
		/// its value.
		/// </summary>
		public void ParseParameters(string[] args)
		{
			foreach (var arg in args)
			{
				if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
					throw new ArgException("Arguments start with / or -.", arg);
				var split = arg.IndexOfAny(new[] { '=', ':' });
				var name = split < 0 ? arg.Substring(1) : arg.Substring(1, split - 1);
				var value = split < 0 ? null : arg.Substring(split + 1).Trim('"');
				if (!KnownParameters.TryGetValue(name, out var parameter))
					throw new ArgException("Unknown argument " + name + ".", arg);
				if (((Parameter)parameter).TakesValue && string.IsNullOrEmpty(value))
					throw new ArgException("Argument " + name + " needs a value.", arg);
				parameter.Execute(value);
			}
		}

		private class Parameter : IParameter
		{
			private readonly Action<string> handler;

			public Parameter(string name, string helpText, Action<string> handler, bool takesValue)
			{
				Name = name;
				HelpText = helpText;
				this.handler = handler;
				TakesValue = takesValue;
			}

			public string Name { get; }
			public string HelpText { get; }
			public bool TakesValue { get; }

			public void Execute(string value) => handler(value);
		}
	}
}
