using System.Windows.Forms;
using System.Drawing;

namespace ShellCommonUI
{
    public class CancelBannerPanel : SubmitCancelBannerPanel
    {
        #region public methods

        public CancelBannerPanel(Size panelSize, string bannerImagePath, string cancelButtonImagePath)
            : base(panelSize, bannerImagePath, cancelButtonImagePath, string.Empty)
        {
            //the banner without its submit button: the cancel button takes the submit button's place
            Control submitButtonPictureBox = Controls[1];
            // Relies on the base panel adding the cancel button first and the submit button
            // second.
            Controls[0].Location = submitButtonPictureBox.Location;
            Controls.Remove(submitButtonPictureBox);
        }

        #endregion
    }
}
