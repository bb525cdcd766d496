using System.Windows.Forms;
using System.Drawing;
using ShellCommon;

namespace ShellCommonUI
{
    public class ColorSelectionPictureBox : PictureBox
    {
        #region public methods

        /// <summary>
        /// Example: a 60x60 box with padding 5 fills the colour over 50x50 at (5,5).
        /// </summary>
        public ColorSelectionPictureBox(RGBConfig color, RGBConfig borderColor, Size size, int borderWidth, int borderPadding)
        {
            Size = size;
            BackColor = Color.Black;

            //a border of borderWidth at the edge, then borderPadding of space, then the colour
            Image = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(Image))
            using (Pen borderPen = new Pen(Color.FromArgb(borderColor.red, borderColor.green, borderColor.blue), borderWidth))
            using (Brush colorBrush = new SolidBrush(Color.FromArgb(color.red, color.green, color.blue)))
            {
                // Inset keeps the full pen width inside the rectangle, so the border at the
                // bitmap's outer edge is not half clipped.
                borderPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                graphics.DrawRectangle(borderPen, 0, 0, size.Width, size.Height);
                // A padding over half the size gives a negative width, and no colour is drawn.
                graphics.FillRectangle(colorBrush, borderPadding, borderPadding, size.Width - borderPadding * 2, size.Height - borderPadding * 2);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            //ColorSelectPanel disposes its selections again when its form is disposed twice (closed, then disposed)
            if (disposing && Image != null)
            {
                Image.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
