/*
 * Disposable loader contract: Init with a root object, host window handle and name, then Run named
 * items.
 */
using System;

namespace Autodesk.TELRETIA.Common
{
    public interface IREXLoader : IDisposable
    {
        int Init(ref object root, long appHWND, string appName);
        int Run(string name, string context);
    }
}
