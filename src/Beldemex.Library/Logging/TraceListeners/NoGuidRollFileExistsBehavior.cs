/*
 * Ways to handle an existing file on roll: overwrite, increment or revolve.
 */
namespace Beldemex.Library.Logging.TraceListeners
{
    public enum NoGuidRollFileExistsBehavior
    {
        Overwrite,
        Increment,
        Revolving,
    }
}
