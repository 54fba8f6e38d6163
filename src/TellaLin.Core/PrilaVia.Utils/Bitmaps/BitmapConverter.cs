using System.Drawing;

namespace PrilaVia.Utils.Bitmaps
{
	public static class BitmapConverter
	{
		/// <summary>
		/// A new bitmap holding the image; the caller disposes both.
		/// </summary>
		public static Bitmap ToBitmap(this Image image) => new Bitmap(image);
	}
}
