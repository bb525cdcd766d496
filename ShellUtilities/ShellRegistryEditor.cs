using System;
using Microsoft.Win32;

namespace ShellUtilities
{
    public class ShellRegistryEditor
    {
        public void setShellPath(String shellPath)
        {
            RegistryKey registryEditor = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\WinLogon", true);
            registryEditor.SetValue("Shell", shellPath);
            registryEditor.Close();
        }
    }
}
