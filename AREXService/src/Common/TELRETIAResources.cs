/*
 * Looks up text by name across resource managers in the order they were registered, returning the
 * first non-empty match.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;

namespace TELRETIA.Common
{
    internal static class TELRETIAResources
    {
        /// <summary>
        /// This list is shared by all callers, so managers added earlier take precedence.
        /// </summary>
        private static List<ResourceManager> Resources = new List<ResourceManager>();

        public static void AddResourceManager(ResourceManager Resource)
        {
            Resources.Add(Resource);
        }

        public static string GetText(string Name)
        {
            string Txt = "";
            string Result;
            foreach (ResourceManager Manager in Resources)
            {
                // A manager that throws is skipped, and the search goes on.
                try
                {
                    Txt = Manager.GetString(Name);
                    if (Txt != "" && Txt != null)
                    {
                        Result = Txt;
                        return Result;
                    }
                }
                catch (Exception)
                {
                }
            }
            // With no match this returns the last value a manager returned, which may be null or
            // empty, or an empty string when no managers are registered.
            return Txt;
        }
    }
}
