using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PrilaVia.Utils
{
	public static class FileHelper
	{
		/// <summary>
		/// All lines of a file, read even while another program holds it open for writing.
		/// </summary>
		public static string[] ReadAllLinesUninterrupted(this string fileName, Encoding encoding)
		{
			var lines = new List<string>();
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
			using (var reader = new StreamReader(stream, encoding))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
					lines.Add(line);
			}
			return lines.ToArray();
		}
	}
}
