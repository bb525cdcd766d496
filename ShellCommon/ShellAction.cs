/*
 * Enumerates the click actions; both config types that use it default to NOT_DEFINED.
 */
namespace ShellCommon
{
    public enum ShellAction
    {
        OPEN_SHELL_MENU,

        EXECUTE_PROCESS,

        EDIT_LAUNCHER,

        NOT_DEFINED
    }
}
