using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ShellUtilities;
using ShellCommon;

namespace BelviRo
{
    /// <summary>
    /// Class for the menu panel scroll bar, which is used to scroll the items if it can extend beyond the screen
    /// </summary>
    class ShellMenuPanelScrollBar : Panel
    {
        /// <summary>
        /// A reference to the menu up picture box
        /// </summary>
        public PictureBox menuScrollBarUpPictureBox;
        
        /// <summary>
        /// A reference to the menu down picture box
        /// </summary>
        public PictureBox menuScrollBarDownPictureBox;

        /// <summary>
        /// Constructor for the ShellMenuPanelScrollBar Class
        /// </summary>
        /// <param name="menuConfig">the configuration to generate the scroll bar</param>
        /// <param name="scrollBarHeight">the height of the scroll bar to create</param>
        public ShellMenuPanelScrollBar(ShellMenuPanelConfig menuConfig, int scrollBarHeight)
        {
            this.Size = new System.Drawing.Size(menuConfig.menuScrollBarWidth, scrollBarHeight);
            this.Padding = new Padding(0);
            // The background is stretched to exactly the panel size, so it must be rebuilt if the
            // panel is resized.
            this.BackgroundImage = ImageUtils.stretchImage(ImageUtils.loadImageFromFile(menuConfig.menuScrollBarBackgroundImagePath), menuConfig.menuScrollBarWidth, scrollBarHeight);

            //Create the 2 buttons that will track the up and down button clicks that will occur from scrolling
            this.menuScrollBarUpPictureBox = new PictureBox();
            // Both buttons are squares whose side is the scroll bar width.
            this.menuScrollBarUpPictureBox.Size = new System.Drawing.Size(menuConfig.menuScrollBarWidth, menuConfig.menuScrollBarWidth);
            this.menuScrollBarUpPictureBox.Padding = new Padding(0);
            this.menuScrollBarUpPictureBox.Image = ImageUtils.scaleImage(ImageUtils.loadImageFromFile(menuConfig.menuScrollBarUpButtonImagePath), menuConfig.menuScrollBarWidth, menuConfig.menuScrollBarWidth);
            this.menuScrollBarUpPictureBox.Location = new System.Drawing.Point(0, 0);

            this.menuScrollBarDownPictureBox = new PictureBox();
            this.menuScrollBarDownPictureBox.Size = new System.Drawing.Size(menuConfig.menuScrollBarWidth, menuConfig.menuScrollBarWidth);
            this.menuScrollBarDownPictureBox.Padding = new Padding(0);
            this.menuScrollBarDownPictureBox.Image = ImageUtils.scaleImage(ImageUtils.loadImageFromFile(menuConfig.menuScrollBarDownButtonImagePath), menuConfig.menuScrollBarWidth, menuConfig.menuScrollBarWidth);
            // This puts the down button flush with the bottom: with a height of 300 and a width of
            // 20 it sits at y = 280. A height below twice the width makes the two buttons overlap.
            this.menuScrollBarDownPictureBox.Location = new System.Drawing.Point(0, scrollBarHeight - menuScrollBarDownPictureBox.Size.Height);

            // The buttons are public so the menu panel can attach its click handlers. Adding them
            // here makes them visible inside the bar.
            this.Controls.Add(this.menuScrollBarUpPictureBox);
            this.Controls.Add(this.menuScrollBarDownPictureBox);
        }

        /// <summary>
        /// Overriden dispose method
        /// </summary>
        /// <param name="disposing">flag for disposing or not</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //Dispose of the panel background image
                this.BackgroundImage.Dispose();

                //Remove from the panel and Dispose of the Up and down Picture boxes
                //Note, the up and down picture boxes and their click events are handled
                //by the ShellMenuPanel, so the click events are dispose of by the Shell Menu Panel class
                this.Controls.Remove(this.menuScrollBarUpPictureBox);
                // The buttons are taken out of Controls before being disposed, so base.Dispose
                // does not reach them again as child controls.
                this.Controls.Remove(this.menuScrollBarDownPictureBox);
                this.menuScrollBarUpPictureBox.Dispose();
                this.menuScrollBarDownPictureBox.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
