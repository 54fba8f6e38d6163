using System;
using System.Diagnostics;
using PrilaVia.Utils.IoC;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Measures the time until it is disposed and writes it to the technical log.
	/// </summary>
	public class ProfileRegion : IDisposable
	{
		private readonly string name;
		private readonly Stopwatch watch = Stopwatch.StartNew();

		public ProfileRegion(string name = null)
		{
			this.name = name ?? new StackFrame(1).GetMethod()?.Name;
		}

		public void Dispose()
		{
			watch.Stop();
			IoC.IoC.TechLogService?.LogInformation(typeof(ProfileRegion), name, watch.ElapsedMilliseconds + " ms");
		}
	}
}
