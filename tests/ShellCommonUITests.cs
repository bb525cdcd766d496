using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ShellCommonUI;
using Xunit;

namespace BelviRo.Tests
{
    public class ShellCommonUITests
    {
        static readonly Font font = new Font(FontFamily.GenericSansSerif, 10);

        [Fact]
        public void sliderKeepsItsTrackBarAndNumberBoxInStep()
        {
            Ui.run(() =>
            {
                // The range is 10 to 500 and the slider starts at 100, so 5 lies below the
                // minimum.
                SliderSettingPanel slider = new SliderSettingPanel(new Size(400, 100), "", "Size", font, 10, 500, 100);
                TextBox box = slider.Controls.OfType<TextBox>().Single();
                ShellTrackBar trackBar = slider.Controls.OfType<ShellTrackBar>().Single();

                box.Text = "250";
                Assert.Equal(250, slider.getCurrentValue());
                // Neither 5 nor "abc" is a valid value, so the value stays at the last valid one,
                // 250, and leaving the box writes that back into it.
                box.Text = "5";
                box.Text = "abc";
                Assert.Equal(250, slider.getCurrentValue());
                Ui.raise(box, "Leave", EventArgs.Empty);
                Assert.Equal("250", box.Text);

                // Setting Value does not raise Scroll in Windows Forms, so the test raises it to
                // stand in for the user dragging.
                trackBar.Value = 300;
                Ui.raise(trackBar, "Scroll", EventArgs.Empty);
                Assert.Equal("300", box.Text);
            });
        }

        [Fact]
        public void textSettingReturnsWhatWasTyped()
        {
            Ui.run(() =>
            {
                TextSettingPanel setting = new TextSettingPanel(new Size(400, 100), "", "App Name", font, "before");
                Assert.Equal("before", setting.getCurrentValue());
                setting.Controls.OfType<TextBox>().Single().Text = "typed";
                Assert.Equal("typed", setting.getCurrentValue());
            });
        }

        [Fact]
        public void bannersRaiseTheEventOfTheButtonClicked()
        {
            Ui.run(() =>
            {
                string clicked = "";
                SubmitCancelBannerPanel submitCancel = new SubmitCancelBannerPanel(new Size(800, 100), "", "", "");
                submitCancel.submitButtonClicked += (sender, e) => clicked += "submit ";
                submitCancel.cancelButtonClicked += (sender, e) => clicked += "cancel ";
                CancelBannerPanel cancelOnly = new CancelBannerPanel(new Size(800, 100), "", "");
                cancelOnly.cancelButtonClicked += (sender, e) => clicked += "cancelOnly";

                // Controls[1] is submit and Controls[0] is cancel. On the cancel-only banner only
                // Controls[0] adds to the string, which is why "cancelOnly" appears once.
                Ui.raise(submitCancel.Controls[1], "Click", EventArgs.Empty);
                Ui.raise(submitCancel.Controls[0], "Click", EventArgs.Empty);
                Ui.raise(cancelOnly.Controls[1], "Click", EventArgs.Empty);
                Ui.raise(cancelOnly.Controls[0], "Click", EventArgs.Empty);

                Assert.Equal("submit cancel cancelOnly", clicked);
            });
        }
    }
}
