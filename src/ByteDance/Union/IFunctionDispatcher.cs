/*
 * The project's command dispatcher: runs the action a command string names.
 */
namespace ByteDance.Union
{
    public interface IFunctionDispatcher
    {
        void FunctionDispatch(string command);
    }
}
