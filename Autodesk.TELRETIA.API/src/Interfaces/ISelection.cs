/*
 * Holds a selection as a settable List<object>, so callers can replace the list or edit it in
 * place.
 */
using System.Collections.Generic;

namespace Autodesk.TELRETIA.API.Interfaces
{
    public interface ISelection
    {
        List<object> Objects { get; set; }
    }
}
