using System.Windows.Forms;

namespace ShellCommonUI
{
    //the track bar of the setting panels, set up by SliderSettingPanel
    public class ShellTrackBar : TrackBar
    {
    }
}
