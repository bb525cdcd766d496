using System;
using System.Windows.Forms;
using System.Drawing;
using ShellUtilities;

namespace ShellCommonUI
{
    /// <summary>
    /// Draws one image scaled to fill the panel, and plays its frames when the image is an animated
    /// GIF.
    /// </summary>
    public class AnimatedImagePanel : Panel
    {
        #region public methods

        public AnimatedImagePanel(string imagePath, Size size)
        {
            Size = size;
            BackColor = Color.Transparent;
            DoubleBuffered = true;

            //a missing file shows the placeholder image instead
            animatedImage = ImageUtils.loadImageFromFile(imagePath, false);
            // A single-frame image, including the placeholder, cannot animate, so no frame handler
            // is registered for it.
            if (ImageAnimator.CanAnimate(animatedImage))
            {
                ImageAnimator.Animate(animatedImage, frameChanged);
            }
        }

        #endregion

        #region private methods

        private void frameChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Moves the image to its current frame before drawing, so each repaint shows the frame
            // that just changed.
            ImageAnimator.UpdateFrames(animatedImage);
            e.Graphics.DrawImage(animatedImage, ClientRectangle);
            base.OnPaint(e);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The animator must stop before the image is disposed, so frameChanged no longer
                // fires for it.
                ImageAnimator.StopAnimate(animatedImage, frameChanged);
                animatedImage.Dispose();
            }

            base.Dispose(disposing);
        }

        #region private fields

        private Image animatedImage;

        #endregion
    }
}
