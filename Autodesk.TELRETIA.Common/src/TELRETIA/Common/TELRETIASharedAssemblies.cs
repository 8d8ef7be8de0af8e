using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Policy;

namespace TELRETIA.Common
{
    /// <summary>
    /// Internal TELRETIA Engine handle of CLR Assemblies resolution
    /// </summary>
    internal class TELRETIASharedAssemblies
    {
        /// <summary>
        /// Add extension libraries search paths for TELRETIA
        /// </summary>
        public static List<string> AdditionalDllPaths = new List<string>();
        
        /// <summary>
        /// Handles .NET Framework AssemblyResolve event and allows assemblies resolution
        /// to be made with different Name and referenced Assembly.
        /// </summary>
        public static void Initialize()
        {
            // Add handler to resolve Autodesk assemblies
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Adding the handler again on each call makes it run more than once per failed
            // resolve; call Initialize once per AppDomain.
            currentDomain.AssemblyResolve += AssemblyResolve;
        }

        public static Assembly TELRETIAAssemblyResolve(object sender, ResolveEventArgs args, string VersionName, Assembly ExecutingAssembly)
        {
            #region  get additonal paths
            // Paths come from the install for this version, so a version with no install gives a
            // missing Engine folder and the method returns null.
            Autodesk.TELRETIA.Common.TELRETIAEnvironment version = new Autodesk.TELRETIA.Common.TELRETIAEnvironment(VersionName);
            string dllPath = version.GetPath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine);

            if (Directory.Exists(dllPath))
            {
                // get executing assembly's referenced paths
                AssemblyName[] referencedAssemblies = ExecutingAssembly.GetReferencedAssemblies();
                // Test if we're trying to load the TELRETIA engine, if so,
                //  return it straight up
                if (args.Name == ExecutingAssembly.GetName().FullName)
                {
                    // Returning the engine assembly itself stops it loading a second time from
                    // another path, which would give duplicate types.
                    return ExecutingAssembly;
                }

                // Kept empty if no referenced assembly matches, so the final File.Exists check
                // fails and null is returned.
                string finalNativeAssemblyPath = "";

                // we need to go through and determine what it is we're trying to find based off of
                // the TELRETIA installation info
                foreach (AssemblyName asmName in referencedAssemblies)
                {
                    // if the assembly name exists
                    if (asmName.Name == new AssemblyName(args.Name).Name)
                    {
                        // assembly name reference
                        string assemblyName = asmName.Name + ".dll";

                        // list of default directories which contains native assemblies
                        List<string> nativeDirectories = new List<string>();

                        // Search order sets priority: Shared, Assemblies, AssemblyCache, the
                        // engine's own folder, the extra paths, then Shared subfolders. The first
                        // folder holding the file wins.
                        nativeDirectories.Add(version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, "Shared"));
                        nativeDirectories.Add(Path.Combine(dllPath, "Assemblies"));
                        nativeDirectories.Add(Path.Combine(dllPath, "AssemblyCache"));
                        nativeDirectories.Add(Path.GetDirectoryName(ExecutingAssembly.Location));

                        // Append addtional paths if needed
                        nativeDirectories.AddRange(AdditionalDllPaths);
                        // finally, append the sub directories of Shared
                        nativeDirectories.AddRange(Directory.GetDirectories(version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, "Shared")));

                        // If no folder has the file, finalNativeAssemblyPath ends as the last
                        // candidate and fails the File.Exists check below.
                        foreach (string path in nativeDirectories)
                        {
                            // test if native path exists
                            finalNativeAssemblyPath = Path.Combine(path, assemblyName);
                            if (File.Exists(finalNativeAssemblyPath))
                            {
                                break;
                            }
                        }
                        // Only the first reference with a matching simple name is searched; the
                        // name comparison ignores version and public key.
                        break;
                    }
                }
                if (File.Exists(finalNativeAssemblyPath))
                {
                    try
                    {
                        // A load failure is swallowed so resolution falls through to null and the
                        // runtime can try other resolvers.
                        return Assembly.LoadFrom(finalNativeAssemblyPath);
                    }
                    catch { }
                }
            }
            #endregion
            return null;
        }
        /// <summary>
        /// Resolve assembly
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Resolver arguments</param>
        /// <returns>Assembly to load from</returns>
        private static System.Reflection.Assembly AssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            // The event handler always uses the 2009 environment and this assembly's own
            // references.
            return TELRETIASharedAssemblies.TELRETIAAssemblyResolve(sender, args, "2009", Assembly.GetExecutingAssembly());
        }
    }
}
