/*
 * Declares a single-method contract for types that produce a command string.
 */
namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    public interface ICommandFactory
    {
        string CreateCommand();
    }
}
