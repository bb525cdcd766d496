/*
 * Declares a WCF service contract with a single operation, refreshShell, which takes no arguments.
 */
using System.ServiceModel;

namespace ShellCommon
{
    [ServiceContract]
    public interface IShellPipe
    {
        [OperationContract]
        void refreshShell();
    }
}
