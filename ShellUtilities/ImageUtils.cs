using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ShellCommon;

namespace ShellUtilities
{
    public class ImageUtils
    {
        /// <summary>
        /// Keeps the aspect ratio: 1920x1080 into 400x400 gives ratio min(0.208, 0.370) and so
        /// 400x225. A ratio over 1 enlarges the image, and the cast truncates sizes.
        /// </summary>
        public static Image scaleImage(Image image, int maxWidth, int maxHeight)
        {
            var ratioX = (double)maxWidth / image.Width;
            var ratioY = (double)maxHeight / image.Height;
            var ratio = Math.Min(ratioX, ratioY);

            var newWidth = (int)(image.Width * ratio);
            var newHeight = (int)(image.Height * ratio);

            return stretchImage(image, newWidth, newHeight);
        }

        /// <summary>
        /// The caller owns the returned bitmap, and the source is left undisposed. SourceCopy
        /// replaces destination pixels, alpha included, instead of blending them.
        /// </summary>
        public static Image stretchImage(Image image, int newWidth, int newHeight)
        {
            var newImage = new Bitmap(newWidth, newHeight);
            var gr = Graphics.FromImage(newImage);
            gr.CompositingMode = CompositingMode.SourceCopy;
            gr.CompositingQuality = CompositingQuality.HighQuality;
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gr.SmoothingMode = SmoothingMode.HighQuality;
            gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gr.DrawImage(image, 0, 0, newWidth, newHeight);
            gr.Dispose();
            return newImage;
        }

        /// <summary>
        /// Captures only the primary screen, and the caller disposes the bitmap.
        /// </summary>
        public static Bitmap screenCapture()
        {
            // Create a new bitmap.
            var bmpScreenCapture = new Bitmap(
                Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var g = Graphics.FromImage(bmpScreenCapture);
                    
            g.CopyFromScreen(
                Screen.PrimaryScreen.Bounds.X, Screen.PrimaryScreen.Bounds.Y, 0, 0, Screen.PrimaryScreen.Bounds.Size, CopyPixelOperation.SourceCopy);
            g.Dispose();
            return bmpScreenCapture;
        }

        /// <summary>
        /// Alpha must be 0 to 255, or FromArgb throws: 0 leaves the capture unchanged and 255 makes
        /// it black.
        /// </summary>
        public static Bitmap screenCaptureShaded(int alpha)
        {
            Brush solidBrush = new SolidBrush(Color.FromArgb(alpha, 0, 0, 0));
            // The rectangle starts at 0,0 because it is in bitmap coordinates, not screen ones.
            Rectangle myRect = new Rectangle(0,0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
            var bmpScreenCapture = new Bitmap(
                Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var g = Graphics.FromImage(bmpScreenCapture);
            g.CopyFromScreen(Screen.PrimaryScreen.Bounds.X, Screen.PrimaryScreen.Bounds.Y, 0, 0, Screen.PrimaryScreen.Bounds.Size, CopyPixelOperation.SourceCopy);
            g.FillRectangle(solidBrush, myRect);
            g.Dispose();
            return bmpScreenCapture;
        }

        /// <summary>
        /// Any exception from loading is caught. With returnNullOnFail the result is null;
        /// otherwise it is a 400x400 placeholder naming the path. A loaded image keeps its file
        /// locked until it is disposed.
        /// </summary>
        public static Image loadImageFromFile(string imagePath, bool returnNullOnFail = false)
        {
            Image loadedImage;
            try
            {
                loadedImage = Image.FromFile(imagePath);
            }
            catch (Exception ex)
            {
                if (returnNullOnFail)
                {
                    loadedImage = null;
                }
                else
                {
                    loadedImage = renderDefaultImage("\nInvalid Image Resource:\n\n" + imagePath);
                }
            }

            return loadedImage;
        }

        /// <summary>
        /// Alpha and each colour channel must be 0 to 255, or FromArgb throws.
        /// </summary>
        public static Image renderTransparentImage(int width, int height, int alpha, RGBConfig rgbConfig)
        {
            var bmpOverlayImage = new Bitmap(width, height);
            Rectangle screenRectangle = new Rectangle(0, 0, width, height);
            Brush solidBrush = new SolidBrush(Color.FromArgb(alpha, rgbConfig.red, rgbConfig.green, rgbConfig.blue));
            var g = Graphics.FromImage(bmpOverlayImage);

            g.FillRectangle(solidBrush, screenRectangle);
            g.Dispose();

            return bmpOverlayImage;
        }

        /// <summary>
        /// Text that does not fit the 400x400 rectangle at 26 points is cut off at its bottom.
        /// </summary>
        private static Image renderDefaultImage(string imageText)
        {
            var bxImage = new Bitmap(400, 400);
            var g = Graphics.FromImage(bxImage);
            var imageRectangle = new Rectangle(0, 0, 400, 400);
            var stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;

            g.FillRectangle(Brushes.Black, imageRectangle);
            g.DrawString(
                imageText,
                new Font(FontFamily.GenericSansSerif, 26),
                Brushes.White,
                imageRectangle,
                stringFormat);

            g.Flush();
            g.Dispose();
            return bxImage;
        }
    }
}
