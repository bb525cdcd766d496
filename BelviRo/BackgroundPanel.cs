/*
 * Builds a panel covering the primary screen's working area and paints it either with an image
 * loaded from the configured path, laid out by a layout name, or with a solid RGB color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ShellUtilities;
using ShellCommon;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace BelviRo
{
    class BackgroundPanel : Panel
    {
        public BackgroundPanel(BackgroundConfig backgroundConfig)
        {
            if (backgroundConfig.isImage)
            {
                BackgroundImageLayout = parseBackgroundImageLayoutString(backgroundConfig.backgroundImageLayout);
                BackgroundImage = ImageUtils.loadImageFromFile(backgroundConfig.backgroundImagePath, false);
            }
            else
            {
                BackColor = System.Drawing.Color.FromArgb(backgroundConfig.rgbConfig.red, backgroundConfig.rgbConfig.green, backgroundConfig.rgbConfig.blue);
            }
            Location = new Point(0, 0);
            Name = "backgroundPanel";
            // The working area leaves out the taskbar and docked toolbars, so the panel stops
            // short of the full screen bounds.
            Size = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
            TabIndex = 1;
            // Double buffering draws each repaint off screen first, which cuts flicker when a
            // large image is redrawn.
            DoubleBuffered = true;
            Visible = true;
        }

        /// <summary>
        /// Upper-cases the name before matching, so "zoom" and "Zoom" both give Zoom; any name that
        /// matches none of the cases falls back to Stretch.
        /// </summary>
        private ImageLayout parseBackgroundImageLayoutString(string backgroundImageLayout)
        {
            switch(backgroundImageLayout.ToUpper())
            {
                case "NONE":
                    return ImageLayout.None;
                case "TILE":
                    return ImageLayout.Tile;
                case "CENTER":
                    return ImageLayout.Center;
                case "STRETCH":
                    return ImageLayout.Stretch;
                case "ZOOM":
                    return ImageLayout.Zoom;
                default:
                    return ImageLayout.Stretch;
            }
        }
    }
}
