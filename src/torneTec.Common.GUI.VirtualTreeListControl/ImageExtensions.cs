/*
 * Converts a System.Drawing image into a frozen WPF BitmapImage by encoding it as PNG in memory
 * and decoding it from there.
 */
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public static class ImageExtensions
    {
        public static BitmapImage ToBitmapImage(this Image image)
        {
            var result = new BitmapImage();
            result.BeginInit();

            var memoryStream = new MemoryStream();
            image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
            // Save leaves the stream positioned at its end, so without this rewind the decoder
            // would find no data.
            memoryStream.Seek(0, SeekOrigin.Begin);

            result.StreamSource = memoryStream;
            result.EndInit();
            result.Freeze();

            return result;
        }
    }
}
