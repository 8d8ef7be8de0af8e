using System;

namespace Autodesk.TELRETIA.Math.TELRETIAFormat
{
    /// <summary>
    /// Placeholder for the minute format type.
    /// </summary>
    internal class Minutes
    {
    }
}
