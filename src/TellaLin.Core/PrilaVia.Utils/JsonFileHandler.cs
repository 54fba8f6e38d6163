using System.IO;
using Newtonsoft.Json;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Reads and writes objects as JSON files; a missing or empty file reads as null.
	/// </summary>
	public class JsonFileHandler : IJsonFileHandler
	{
		public T ParseJsonToObject<T>(string file) where T : class, new()
		{
			return File.Exists(file) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file)) : null;
		}

		public void WriteToJsonFile<T>(string file, T data) where T : class
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonConvert.SerializeObject(data, Formatting.Indented));
		}
	}
}
