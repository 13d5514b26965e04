/*
 * Holds only an empty Execute method; nothing here runs any logic.
 */
namespace MxBikesLauncher.Components
{
    public class _Imports
    {
        protected void Execute() { }
    }
}
