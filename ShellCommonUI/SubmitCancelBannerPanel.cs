/*
 * Lays out a black strip holding a banner picture on the left and two picture boxes on the right
 * that act as cancel and submit buttons. Clicks on those boxes are re-raised as the panel's own
 * public events. All positions come from the panel height: the banner is four heights wide, submit
 * sits at the right edge, and cancel sits one height plus the offset to its left. Each image is
 * loaded and stretched to its box's size.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ShellUtilities;

namespace ShellCommonUI
{
    public class SubmitCancelBannerPanel : Panel
    {
        #region public methods

        public SubmitCancelBannerPanel(Size panelSize, string bannerImagePath, string cancelButtonImagePath, string submitButtonImagePath)
        {            
            // For example, an 800x50 panel gives an offset of 8, a banner at x 8 sized 200x50, a
            // 42x42 submit box at x 742, and cancel at x 684.
            int horizontalOffset = panelSize.Width / 100;

            Size = panelSize;
            BackColor = Color.Black;

            bannerPictureBox = new PictureBox();
            bannerPictureBox.Location = new Point(horizontalOffset, 0); 
            bannerPictureBox.Size = new Size(Size.Height * 4, Size.Height);
            bannerPictureBox.Image = ImageUtils.stretchImage(ImageUtils.loadImageFromFile(bannerImagePath, false), bannerPictureBox.Size.Width, bannerPictureBox.Size.Height);            

            submitButtonPictureBox = new PictureBox();

            submitButtonPictureBox.Location = new Point(Size.Width - horizontalOffset - Size.Height, 0); 
            submitButtonPictureBox.Size = new Size(Size.Height - horizontalOffset, Size.Height - horizontalOffset);
            submitButtonPictureBox.Click += new EventHandler(submitButtonClick);                
            submitButtonPictureBox.Image = ImageUtils.stretchImage(ImageUtils.loadImageFromFile(submitButtonImagePath, false), submitButtonPictureBox.Size.Width, submitButtonPictureBox.Size.Height);            

            cancelButtonPictureBox = new PictureBox();

            cancelButtonPictureBox.Location = new Point(submitButtonPictureBox.Location.X - Size.Height - horizontalOffset, 0); 
            cancelButtonPictureBox.Size = new Size(Size.Height - horizontalOffset, Size.Height - horizontalOffset);
            cancelButtonPictureBox.Click += new EventHandler(cancelButtonClick);            
            cancelButtonPictureBox.Image = ImageUtils.stretchImage(ImageUtils.loadImageFromFile(cancelButtonImagePath, false), cancelButtonPictureBox.Size.Width, cancelButtonPictureBox.Size.Height);
            
            Controls.Add(cancelButtonPictureBox);
            Controls.Add(submitButtonPictureBox);
            Controls.Add(bannerPictureBox);
        }

        #endregion
        
        #region private methods

        /// <summary>
        /// The null check skips raising when nobody has subscribed. The submit picture box is
        /// passed as sender with null event args, so handlers must not use e.
        /// </summary>
        protected void submitButtonClick(object sender, EventArgs e)
        {
            if (submitButtonClicked != null)
            {
                submitButtonClicked(submitButtonPictureBox, null);
            }
        }

        /// <summary>
        /// Mirrors submitButtonClick for the cancel picture box, also passing null event args.
        /// </summary>
        protected void cancelButtonClick(object sender, EventArgs e)
        {
            if (cancelButtonClicked != null)
            {
                cancelButtonClicked(cancelButtonPictureBox, null);
            }
        }

        #endregion

        /// <summary>
        /// The picture boxes are removed from Controls and then disposed before the base Panel
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {                
                Controls.Remove(cancelButtonPictureBox);                
                Controls.Remove(submitButtonPictureBox);
                Controls.Remove(bannerPictureBox);

                cancelButtonPictureBox.Dispose();
                submitButtonPictureBox.Dispose();
                bannerPictureBox.Dispose();
            }
            base.Dispose(disposing);
        }

        #region public events

        /// <summary>
        /// Raised only from the picture boxes' Click handlers.
        /// </summary>
        public event EventHandler submitButtonClicked;
        public event EventHandler cancelButtonClicked;

        #endregion

        #region private fields

        PictureBox bannerPictureBox;
        PictureBox submitButtonPictureBox;
        PictureBox cancelButtonPictureBox;

        #endregion
    }
}
