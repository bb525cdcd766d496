/*
 * Handles a refresh request by calling reinitalizeShell on the form returned by
 * ShellForm.getInstance.
 */
using ShellCommon;

namespace BelviRo
{
    public class ShellPipe : IShellPipe
    {
        public void refreshShell()
        {
            ShellForm.getInstance().reinitalizeShell();
        }
    }
}
