/*
 * Exposes a single read-only Definition, typed as object, so callers must cast it.
 */
namespace Autodesk.TELRETIA.API
{
    public interface IReinforcement
    {
        object Definition { get; }
    }
}
