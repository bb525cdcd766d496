/*
 * Builds a panel for editing an integer setting, using a track bar and a small numeric text box
 * that are kept in step with each other. The constructor sets halfPanelHeight before creating any
 * child control, because both initializers use it to place and size their controls. Moving the
 * track bar copies its value into the text box. Typing a number that parses and lies within the
 * track bar's range moves the bar. Leaving the text box rewrites it with the bar's value.
 * getCurrentValue reads the track bar, so text the bar rejected is never returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ShellUtilities;

namespace ShellCommonUI
{
    public class SliderSettingPanel : Panel
    {        
        #region public methods
        
        public SliderSettingPanel(Size panelSize, string panelBackgroundImagePath, string nameLabelText, Font labelFont, 
                                    int settingMinValue, int settingMaxValue, int settingInitialValue)
        {   
            //panel

            Size = panelSize;            
            BackColor = Color.Transparent;
            BackgroundImageLayout = ImageLayout.Stretch;
            BackgroundImage = ImageUtils.stretchImage(
                ImageUtils.loadImageFromFile(panelBackgroundImagePath, false), Size.Width, Size.Height);                        

            //the name for the setting, which appears at the upper left in the panel
            
            int horizontalOffset = Width / 50;

            // Splits the panel into two bands: the name label and value box sit in the upper band,
            // and the track bar starts here. For example, a 500x60 panel gives a half-height of 30
            // and an offset of 10.
            halfPanelHeight = panelSize.Height / 2;
            
            nameLabel = new Label();
            nameLabel.Location = new Point(horizontalOffset, horizontalOffset);
            // The label is four half-heights wide, minus the offset; with the 500x60 example it is
            // 110x20 at (10,10).
            nameLabel.Size = new Size(halfPanelHeight * 4 - horizontalOffset, halfPanelHeight - horizontalOffset);
            nameLabel.Font = labelFont;
            nameLabel.Text = nameLabelText;
            
            // The track bar is created first because the text box's handlers read it.
            initializeSettingTrackBar(settingMinValue, settingMaxValue, settingInitialValue);
            initializeCurrentValueTextBox(settingMaxValue, settingInitialValue, labelFont);

            Controls.Add(nameLabel);
            Controls.Add(currentValueTextBox);
            Controls.Add(settingTrackBar);
        }

        public int getCurrentValue()
        {
            return settingTrackBar.Value;
        }

        #endregion

        #region private methods

        private void initializeCurrentValueTextBox(int settingMaxValue, int settingInitialValue, Font font)
        {
            int horizontalOffset = Width / 50;

            currentValueTextBox = new TextBox();
            currentValueTextBox.Name = "currentValueTextBox";
            
            currentValueTextBox.Font = font;

            // This fallback size is kept only when the maximum is 10000 or more, and in that case
            // MaxLength stays at the TextBox default.
            Size textBoxSize = new Size(halfPanelHeight*3, halfPanelHeight);

            // MaxLength and width follow the digit count of the maximum; for example, a maximum of
            // 255 allows three characters and measures the width of "000".
            if (settingMaxValue < 10)
            {
                currentValueTextBox.MaxLength = 1;
                textBoxSize = TextRenderer.MeasureText("0", currentValueTextBox.Font);
            }
            else if(settingMaxValue < 100)
            {
                currentValueTextBox.MaxLength = 2;
                textBoxSize = TextRenderer.MeasureText("00", currentValueTextBox.Font);
            }
            else if (settingMaxValue < 1000)
            {
                currentValueTextBox.MaxLength = 3;
                textBoxSize = TextRenderer.MeasureText("000", currentValueTextBox.Font);
            }            
            else if (settingMaxValue < 10000)
            {
                currentValueTextBox.MaxLength = 4;
                textBoxSize = TextRenderer.MeasureText("0000", currentValueTextBox.Font);
            }

            currentValueTextBox.Size = textBoxSize;

            // Right-aligned against the panel edge, inset by the offset, on the same top line as
            // the name label.
            currentValueTextBox.Location = new Point(Size.Width - textBoxSize.Width - horizontalOffset, horizontalOffset);

            currentValueTextBox.ForeColor = Color.White;
            currentValueTextBox.BackColor = Color.Black;
            currentValueTextBox.BorderStyle = BorderStyle.None;
            
            currentValueTextBox.Text = settingInitialValue.ToString();
            currentValueTextBox.TextAlign = HorizontalAlignment.Right;

            //sync trackBar with numeric display when texbox value changed; sync numeric display with trackBar value when trackbar's value is changed.
            currentValueTextBox.TextChanged += new EventHandler(currentValueTextBoxChanged);
            // TextChanged pushes valid input to the track bar, and Leave then restores the text
            // from the track bar, discarding anything it rejected.
            currentValueTextBox.Leave += new EventHandler(currentValueTextBoxLeave);
        }

        private void initializeSettingTrackBar(int settingMinValue, int settingMaxValue, int settingInitialValue)
        {
            int horizontalOffset = Width / 50;

            settingTrackBar = new ShellTrackBar();
            settingTrackBar.TickStyle = TickStyle.Both;
            settingTrackBar.ForeColor = Color.White;
            settingTrackBar.BackColor = Color.Black;
            settingTrackBar.Minimum = settingMinValue;
            settingTrackBar.Maximum = settingMaxValue;
            // Value is set after Minimum and Maximum, so it is checked against the new range; a
            // TrackBar value outside that range throws.
            settingTrackBar.Value = settingInitialValue;
            settingTrackBar.SmallChange = 1;
            settingTrackBar.TickFrequency = 1;
            settingTrackBar.Location = new Point(horizontalOffset, halfPanelHeight);
            settingTrackBar.Name = "settingTrackBar";
            // Turned off so the explicit height below applies.
            settingTrackBar.AutoSize = false;

            settingTrackBar.Size = new Size(Size.Width - horizontalOffset * 2, halfPanelHeight - horizontalOffset);

            //sync the numeric display when trackBar value is changed
            settingTrackBar.Scroll += new EventHandler(settingTrackBarScroll);
        }

        /// <summary>
        /// Writing Text here raises TextChanged, which sets the bar back to the same value, so the
        /// two controls do not loop.
        /// </summary>
        private void settingTrackBarScroll(object sender, EventArgs e)
        {
            currentValueTextBox.Text = settingTrackBar.Value.ToString();
        }

        /// <summary>
        /// Empty text, partial entries, or values out of range leave the bar unchanged; for
        /// example, "5" with a minimum of 10 is ignored until Leave overwrites it.
        /// </summary>
        private void currentValueTextBoxChanged(object sender, EventArgs e)
        {
            int newValue;
            if (int.TryParse(currentValueTextBox.Text, out newValue)
                                        && newValue >= settingTrackBar.Minimum
                                        && newValue <= settingTrackBar.Maximum)
            {
                settingTrackBar.Value = newValue;
            }            
        }

        private void currentValueTextBoxLeave(object sender, EventArgs e)
        {
            currentValueTextBox.Text = settingTrackBar.Value.ToString();
        }

        #endregion  
     
        /// <summary>
        /// The child controls are removed from Controls before they are disposed, and the
        /// background bitmap is disposed along with them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                BackgroundImage.Dispose();

                Controls.Remove(nameLabel);
                Controls.Remove(currentValueTextBox);
                Controls.Remove(settingTrackBar);

                nameLabel.Dispose();
                currentValueTextBox.Dispose();
                settingTrackBar.Dispose();
            }

            base.Dispose(disposing);
        }

        #region private fields

        private ShellTrackBar settingTrackBar;
        private Label nameLabel;
        private TextBox currentValueTextBox;

        /// <summary>
        /// Assigned only in the constructor, before either initializer runs.
        /// </summary>
        private readonly int halfPanelHeight;

        #endregion
    }
}
