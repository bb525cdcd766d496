using System.Windows.Forms;
using System.Drawing;

namespace ShellCommonUI
{
    public class WaitPanel : Panel
    {
        #region public methods

        public WaitPanel()
        {
            // Fills its parent, so initialize can centre the spinner from the panel's own size.
            Dock = DockStyle.Fill;
            BackgroundImageLayout = ImageLayout.None;
            DoubleBuffered = true;

            waitSpinner = new AnimatedImagePanel("C:\\BelviRo\\themes\\default\\navigation\\waitSpinner.gif", new Size(150, 150));
        }

        //shows the given (shaded) screen capture with the wait spinner in its middle
        public void initialize(Bitmap background)
        {
            BackgroundImage = background;
            // Uses the size at call time, so call this after the panel is docked: 800x480 puts the
            // spinner at (325,165).
            waitSpinner.Location = new Point((Width - waitSpinner.Width) / 2, (Height - waitSpinner.Height) / 2);
            Controls.Add(waitSpinner);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Controls.Remove(waitSpinner);
                waitSpinner.Dispose();

                // The background passed to initialize is disposed here, so the caller must not
                // dispose or reuse it.
                if (BackgroundImage != null)
                {
                    BackgroundImage.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region private fields

        private AnimatedImagePanel waitSpinner;

        #endregion
    }
}
