/*
 * Encodes a WPF bitmap as a PNG held entirely in memory and returns its bytes, for storing or
 * passing an image as a byte array.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace TellaLin.Wpf.Common.UI.Core
{
    public static class BitmapSourceExtensions
    {
        /// <summary>The image encoded as PNG.</summary>
        public static byte[] ToBytes(this BitmapSource image)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                // ToArray copies the written bytes, so the array stays valid after the stream is
                // disposed.
                return stream.ToArray();
            }
        }
    }
}
