/*
 * Builds a panel for a free-text setting, with a name label in the upper half and a text box
 * across the lower half. The layout follows the slider panel: the offset is one fiftieth of the
 * width and halfPanelHeight is set before the text box is created. getCurrentValue returns the
 * box's text exactly as typed, with no validation, so an empty string can be returned.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ShellUtilities;

namespace ShellCommonUI
{
    public class TextSettingPanel : Panel
    {
        #region public methods

        public TextSettingPanel(Size panelSize, string panelBackgroundImagePath, string nameLabelText, Font labelFont, string settingInitialValue)
        {   
            //panel

            Size = panelSize;            
            BackColor = Color.Transparent;
            BackgroundImageLayout = ImageLayout.Stretch;
            BackgroundImage = ImageUtils.stretchImage(
                ImageUtils.loadImageFromFile(panelBackgroundImagePath, false), Size.Width, Size.Height);                        

            //the name for the setting, which appears at the upper left in the panel

            int horizontalOffset = Width / 50;

            // Must be set before initializeValueTextBox, which uses it for the text box's height
            // and vertical position.
            halfPanelHeight = panelSize.Height / 2;
            
            nameLabel = new Label();
            nameLabel.Location = new Point(horizontalOffset, horizontalOffset);
            // For a 500x60 panel, the offset is 10 and the label is 110x20 at (10,10).
            nameLabel.Size = new Size(halfPanelHeight * 4 - horizontalOffset, halfPanelHeight - horizontalOffset);
            nameLabel.Font = labelFont;
            nameLabel.Text = nameLabelText;
            
            //the setting value, which appears at the bottom

            initializeValueTextBox(settingInitialValue, labelFont);
            
            Controls.Add(nameLabel);
            Controls.Add(valueTextBox);
        }


        public string getCurrentValue()
        {
            return valueTextBox.Text;
        }
        #endregion

        #region private methods

        private void initializeValueTextBox(string settingInitialValue, Font font)
        {
            int horizontalOffset = Width / 50;

            valueTextBox = new TextBox();
            valueTextBox.Name = "valueTextBox";            
            valueTextBox.Font = font;            
            
            Size boundingBoxSize = Size;

            // Spans the width minus both side offsets and is centred; for 500x60 that gives 480
            // wide at (10,30).
            Size textBoxSize = new Size(boundingBoxSize.Width - horizontalOffset * 2, halfPanelHeight);
            valueTextBox.Size = textBoxSize;
            valueTextBox.Location = new Point((Size.Width-textBoxSize.Width)/2, halfPanelHeight);
            
            valueTextBox.ForeColor = Color.White;
            valueTextBox.BackColor = Color.Black;
            valueTextBox.BorderStyle = BorderStyle.FixedSingle;
            
            valueTextBox.Text = settingInitialValue;
        }

        #endregion

        /// <summary>
        /// The background image and both child controls are released, with the controls removed
        /// from Controls before they are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                BackgroundImage.Dispose();

                Controls.Remove(nameLabel);
                Controls.Remove(valueTextBox);

                nameLabel.Dispose();
                valueTextBox.Dispose();
            }

            base.Dispose(disposing);
        }

        #region private fields

        private Label nameLabel;
        private TextBox valueTextBox;

        private readonly int halfPanelHeight;

        #endregion
    }
}
