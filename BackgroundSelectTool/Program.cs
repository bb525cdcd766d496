using System;
using System.Windows.Forms;

namespace BackgroundSelectTool
{
    //*****************************************************************************
    static class Program
    {
        //-------------------------------------------------------------------------
        [STAThread]
        static void Main()
        {
            // Start the background select tool, which exits on its own
            // once a background is picked or the user cancels
            Application.EnableVisualStyles();
            // This must run before any window is created, so it precedes constructing the form.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new BackgroundSelectTool());
        }
    }
}
