/*
 * Describes one file the wizard handles: name parts, subfolder, two flags, and a translation map.
 */
namespace Autodesk.TELRETIA.ProjectWizard
{
    using System.Collections.Generic;

    class ProjectFile
    {
        public string Name;
        public string Extension;
        public string SubPath;
        public bool ASCII;
        public bool Project;

        /// <summary>
        /// Starts empty, so entries can be added without null checks.
        /// </summary>
        public Dictionary<string, string> Translation = new Dictionary<string, string>();
        public string FullPath;
    }
}
