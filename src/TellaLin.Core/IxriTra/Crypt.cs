using System.Globalization;
using System.Text;

namespace IxriTra
{
	/// <summary>
	/// Symmetric cipher for settings kept in the INI file: BinaryTransform combines each character with
	/// the key (the same call encodes and decodes); BinToHex/HexToBin make the result storable as text.
	/// </summary>
	public class Crypt
	{
		public string BinaryTransform(string key, string data)
		{
			var sb = new StringBuilder(data?.Length ?? 0);
			for (var i = 0; i < (data?.Length ?? 0); i++)
				sb.Append((char)(data[i] ^ key[i % key.Length]));
			return sb.ToString();
		}

		public string BinToHex(string data)
		{
			var sb = new StringBuilder();
			foreach (var c in data)
				sb.Append(((int)c).ToString("X4"));
			return sb.ToString();
		}

		public string HexToBin(string hex)
		{
			var sb = new StringBuilder();
			for (var i = 0; i + 4 <= (hex?.Length ?? 0); i += 4)
				sb.Append((char)int.Parse(hex.Substring(i, 4), NumberStyles.HexNumber));
			return sb.ToString();
		}
	}
}
