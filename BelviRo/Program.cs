using System;
using System.Windows.Forms;
using System.ServiceModel;
using ShellCommon;
using ShellUtilities;

namespace BelviRo
{
    /// <summary>
    /// Main class for the client BelviRo application. The first "shell" that will appear on the screen after login will be the BelviRo.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Main method for the BelviRo Application
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Create the main ShellForm that will be used during BelviRo operations.
            ShellForm shellForm = ShellForm.getInstance();

            //creates named pipe for inter-process communication with the shell
            ServiceHost pipeService = new ServiceHost(typeof(ShellPipe), new Uri("net.pipe://localhost/"));
            pipeService.AddServiceEndpoint(typeof(IShellPipe), new NetNamedPipeBinding() { TransferMode = TransferMode.Streamed }, "ShellPipe");
            // The host is opened before Run, so refresh requests can arrive as soon as the shell
            // shows.
            pipeService.Open();

            // Starts the ShellForm, which serves as the main thread for the application
            Application.Run(shellForm);

            //clean up of named pipe resources
            pipeService.Close();
        }
    }
}
