using System.Drawing;

namespace ShellCommonUI
{
    public class SegoeUILightFont
    {
        #region public methods

        /// <summary>
        /// Each call returns a new FontFamily for the caller to dispose, and it throws
        /// ArgumentException where the font is not installed.
        /// </summary>
        public FontFamily getFontFamily()
        {
            return new FontFamily("Segoe UI Light");
        }

        #endregion
    }
}
