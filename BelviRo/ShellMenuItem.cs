using System.Windows.Forms;
using System.Drawing;
using ShellUtilities;
using ShellCommon;

namespace BelviRo
{
    /// <summary>
    /// Comstom class representing a menu item picture box to display in the main menu and sub menus.
    /// </summary>
    class ShellMenuItem : PictureBox
    {
        /// <summary>
        /// Constructor for the ShellMenuItem class
        /// </summary>
        /// <param name="config">the configuration to create the menu item with</param>
        /// <param name="menuItemWidth">the width of the menu item</param>
        /// <param name="menuItemHeight">the height of the menu item</param>
        /// <param name="tag">the tag for the menu item</param>
        public ShellMenuItem(ShellMenuItemConfig config, int menuItemWidth, int menuItemHeight, int tag)
        {
            // The config is passed by reference only to avoid a copy; the initializer reads it and
            // never reassigns it.
            initializeMenuItemPictureBox(ref config, menuItemWidth, menuItemHeight, tag);
        }

        /// <summary>
        /// Method to initialize a picture box using the configured menu item.
        /// </summary>
        /// <param name="config">the Shell menu item configuration</param>
        /// <param name="menuItemWidth">the width of the menu item</param>
        /// <param name="menuItemHeight">the height of the menu item</param>
        /// <param name="tag">the tag for the menu item</param>
        private void initializeMenuItemPictureBox(ref ShellMenuItemConfig config, int menuItemWidth, int menuItemHeight, int tag)
        {
            //Load the image for the banner and scale it
            this.Image = ImageUtils.stretchImage(ImageUtils.loadImageFromFile(config.menuItemBannerImagePath), menuItemWidth, menuItemHeight);

            //Load the icon image and scale it to the menu item height
            Image menuIconImage = ImageUtils.scaleImage(ImageUtils.loadImageFromFile(config.menuItemIconImagePath), menuItemHeight, menuItemHeight);

            //Set the size of the menu item picture box
            this.Size = new Size(menuItemWidth, menuItemHeight);
            this.Margin = new Padding(0);
            // A transparent back colour lets the parent show through any transparent pixels of the
            // banner.
            this.BackColor = Color.Transparent;
            // The tag is boxed as an int, so code reading Tag back must unbox it as int.
            this.Tag = tag;

            //Draw the menu icon onto the banner image
            Graphics drawGraphics = Graphics.FromImage(Image);
            // The icon is painted into the banner bitmap itself at its left edge, so the item
            // holds a single image.
            drawGraphics.DrawImageUnscaled(menuIconImage, 0, 0);
            drawGraphics.Dispose();

            //Dispose of the loaded icon image that was not dispose of earlier due to drawing the menu icon onto the menu banner
            menuIconImage.Dispose();
        }

        /// <summary>
        /// Overriden dispose method
        /// </summary>
        /// <param name="disposing"> flag for disposing or not</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path touches the banner, which this item created and owns.
            if (disposing)
            {
                //clean up resources
                Image.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
