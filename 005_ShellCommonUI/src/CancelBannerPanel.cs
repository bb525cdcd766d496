using System;
using System.Windows.Forms;
using System.Drawing;
using ShellUtilities;

namespace ShellCommonUI
{
    public class CancelBannerPanel : Panel
    {
        #region public methods

        public CancelBannerPanel(Size panelSize, string bannerImagePath, string cancelButtonImagePath)
        {
            int horizontalOffset = panelSize.Width / 100;

            Size = panelSize;
            BackColor = Color.Black;

            bannerPictureBox = new PictureBox();
            bannerPictureBox.Location = new Point(horizontalOffset, 0);
            bannerPictureBox.Size = new Size(Size.Height * 4, Size.Height);
            bannerPictureBox.Image = ImageUtils.stretchImage(ImageUtils.loadImageFromFile(bannerImagePath, false), bannerPictureBox.Size.Width, bannerPictureBox.Size.Height);

            //the cancel button takes the place that SubmitCancelBannerPanel gives its submit button
            cancelButtonPictureBox = new PictureBox();
            cancelButtonPictureBox.Location = new Point(Size.Width - horizontalOffset - Size.Height, 0);
            cancelButtonPictureBox.Size = new Size(Size.Height - horizontalOffset, Size.Height - horizontalOffset);
            cancelButtonPictureBox.Click += new EventHandler(cancelButtonClick);
            cancelButtonPictureBox.Image = ImageUtils.stretchImage(ImageUtils.loadImageFromFile(cancelButtonImagePath, false), cancelButtonPictureBox.Size.Width, cancelButtonPictureBox.Size.Height);

            Controls.Add(cancelButtonPictureBox);
            Controls.Add(bannerPictureBox);
        }

        #endregion

        #region private methods

        protected void cancelButtonClick(object sender, EventArgs e)
        {
            if (cancelButtonClicked != null)
            {
                cancelButtonClicked(cancelButtonPictureBox, null);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Controls.Remove(cancelButtonPictureBox);
                Controls.Remove(bannerPictureBox);

                cancelButtonPictureBox.Dispose();
                bannerPictureBox.Dispose();
            }
            base.Dispose(disposing);
        }

        #region public events

        public event EventHandler cancelButtonClicked;

        #endregion

        #region private fields

        PictureBox bannerPictureBox;
        PictureBox cancelButtonPictureBox;

        #endregion
    }
}
