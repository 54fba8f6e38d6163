namespace PrilaVia.IO
{
	public delegate void ArgumentDelegate(string value);

	/// <summary>
	/// A known command-line parameter: a command (/name) or an argument (/name=value).
	/// </summary>
	public interface IParameter
	{
		string Name { get; }

		string HelpText { get; }

		void Execute(string value);
	}
}
