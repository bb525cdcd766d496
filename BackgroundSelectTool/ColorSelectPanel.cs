/*
 * Builds a fixed-height strip of square solid-color swatches and reports which color the user
 * clicks. The constructor derives the swatch size, how many fit and the panel's width from the
 * size it is given, then creates and places one ColorSelectionPictureBox per color in list order,
 * each tagged with its RGBConfig. A click on any swatch goes through colorClick, which raises
 * colorSelected with that RGBConfig as the sender. Dispose unhooks and disposes every swatch.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using ShellCommonUI;
using ShellCommon;
using ShellUtilities;

namespace BackgroundSelectTool
{
    internal class ColorSelectPanel : System.Windows.Forms.Panel
    {
        public event EventHandler colorSelected;
        //-------------------------------------------------------------------------
        public ColorSelectPanel(Size maxPanelSize, int PADDING, List<RGBConfig> solidBackgroundColorChoices)
        {
            // Swatches are square, as tall as the panel minus padding above and below; for
            // example, a height of 100 with PADDING 5 gives 90x90.
            colorSelectSize = new Size(maxPanelSize.Height - PADDING*2, maxPanelSize.Height - PADDING*2);
            int panelWidthPixels = maxPanelSize.Width;
            int panelHeightPixels = maxPanelSize.Height;
            int selectionWidthPixels = (panelHeightPixels - PADDING * 2);

            // Only as many swatches fit as whole squares of panel height fit across the width;
            // with 1000x100 that is 10, so 12 choices become 10.
            int maxNumSelections = panelWidthPixels / panelHeightPixels;
            int actualNumSelections = solidBackgroundColorChoices.Count >= maxNumSelections ? maxNumSelections : solidBackgroundColorChoices.Count;
            // Each swatch is followed by one gap, plus a leading gap: 10 swatches of 90 with
            // PADDING 5 give 900 + 55 = 955 pixels.
            int panelSetPanelWidth = (actualNumSelections * selectionWidthPixels) + ((actualNumSelections + 1) * PADDING);

            Size = new Size(panelSetPanelWidth, panelHeightPixels);

            BackColor = Color.Black;
            Margin = new Padding(0);
            
            // Set all the color selections. The picturebox has a tag 
            // property that will contain the corresponding rgb config
            colorSelections = new ColorSelectionPictureBox[actualNumSelections];
            int currentSelectionIndex = 0;
            foreach (RGBConfig rgbConfig in solidBackgroundColorChoices)
            {
                colorSelections[currentSelectionIndex] = new ColorSelectionPictureBox(rgbConfig, new RGBConfig(255, 255, 255), colorSelectSize, 2, PADDING*2);
                // Swatch i sits after i swatches and i+1 gaps; for example, i = 2 gives 2*90 + 3*5
                // = 195.
                colorSelections[currentSelectionIndex].Location = new Point(colorSelectSize.Width * currentSelectionIndex + PADDING * (currentSelectionIndex + 1), PADDING);

                colorSelections[currentSelectionIndex].Click += colorClick;
                colorSelections[currentSelectionIndex].Tag = rgbConfig;

                currentSelectionIndex++;
                // Stops before the array fills, so colors past the limit are dropped.
                if (currentSelectionIndex >= actualNumSelections)
                    break;
            }

            Controls.AddRange(colorSelections);
            Visible = true;
        }        
        //-------------------------------------------------------------------------
        protected void colorClick(object sender, EventArgs e)
        {
            // This function executes when the user selects one of the 
            // solid background colors
            currentColor = (RGBConfig)(sender as ColorSelectionPictureBox).Tag;

            // Handlers receive the chosen RGBConfig as the sender, not this panel, and null event
            // arguments.
            if (colorSelected != null)
                colorSelected(currentColor, null);
        }
        //-------------------------------------------------------------------------
        protected override void Dispose(bool disposing) 
        {
            if(disposing)            
            {
                // Detaches the swatches from the panel before each one is unhooked and disposed.
                Controls.Clear();

                for (int nextSelectionIndex = 0; nextSelectionIndex < colorSelections.Length; nextSelectionIndex++)
                {
                    colorSelections[nextSelectionIndex].Click -= colorClick;
                    colorSelections[nextSelectionIndex].Dispose();
                }
            }
            base.Dispose(disposing);
        }
        //-------------------------------------------------------------------------
        private RGBConfig currentColor; 
        private Size colorSelectSize;
        private ColorSelectionPictureBox[] colorSelections;
    }
}
