// Stand-in for the Windows fusion wrapper System.GAC (AssemblyCache over the global assembly cache),
// written from its callers only. It walks Mono's GAC folder (gac/<name>/<version>_<culture>_<token>/)
// and installs and uninstalls through Mono's gacutil.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace System.GAC
{
    public enum ASM_DISPLAY_FLAGS
    {
        PROCESSORARCHITECTURE = 0x20,
        ALL = 0xA7
    }

    /// <summary>
    /// Empty in this stub, unlike fusion's COM IAssemblyName, which carries methods such as
    /// GetDisplayName; here the static methods can only cast it back to the private class below.
    /// </summary>
    public interface IAssemblyName
    {
    }

    public interface IAssemblyEnum
    {
    }

    public static class AssemblyCache
    {
        private class GACAssemblyName : IAssemblyName
        {
            public string Name, Version, Culture, Token, File;
        }

        private class GACAssemblyEnum : IAssemblyEnum
        {
            public IEnumerator<GACAssemblyName> Names;
        }

        public static string GetGACPath()
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), Path.Combine("..", "gac")));
        }

        public static IAssemblyEnum CreateGACEnum()
        {
            return new GACAssemblyEnum { Names = Enumerate(GetGACPath()).GetEnumerator() };
        }

        private static IEnumerable<GACAssemblyName> Enumerate(string gac)
        {
            foreach (string nameFolder in Directory.GetDirectories(gac))
                foreach (string versionFolder in Directory.GetDirectories(nameFolder))
                {
                    string name = Path.GetFileName(nameFolder);
                    string[] parts = Path.GetFileName(versionFolder).Split('_');
                    string file = Path.Combine(versionFolder, name + ".dll");
                    if (parts.Length == 3 && System.IO.File.Exists(file))
                        yield return new GACAssemblyName { Name = name, Version = parts[0], Culture = parts[1] == "" ? "neutral" : parts[1], Token = parts[2], File = file };
                }
        }

        /// <summary>
        /// 0 (S_OK) with the next assembly, 1 (S_FALSE) past the last one.
        /// </summary>
        public static int GetNextAssembly(IAssemblyEnum Enum, out IAssemblyName Name)
        {
            IEnumerator<GACAssemblyName> names = ((GACAssemblyEnum)Enum).Names;
            Name = names.MoveNext() ? names.Current : null;
            return Name != null ? 0 : 1;
        }

        public static string GetName(IAssemblyName Name)
        {
            return ((GACAssemblyName)Name).Name;
        }

        public static string GetDisplayName(IAssemblyName Name, ASM_DISPLAY_FLAGS Flags)
        {
            GACAssemblyName name = (GACAssemblyName)Name;
            string architecture = "processorArchitecture=" + AssemblyName.GetAssemblyName(name.File).ProcessorArchitecture;
            // Only a value exactly equal to PROCESSORARCHITECTURE gives the short form here, and
            // any other value yields every field. Fusion's display name instead holds just the
            // fields whose bits are set.
            if (Flags == ASM_DISPLAY_FLAGS.PROCESSORARCHITECTURE)
                return name.Name + ", " + architecture;
            return name.Name + ", Version=" + name.Version + ", Culture=" + name.Culture + ", PublicKeyToken=" + name.Token + ", " + architecture;
        }

        public static string GetCodeBaseURL(IAssemblyName Name)
        {
            return new Uri(((GACAssemblyName)Name).File).AbsoluteUri;
        }

        public static byte[] GetPublicKeyToken(IAssemblyName Name)
        {
            string token = ((GACAssemblyName)Name).Token;
            byte[] bytes = new byte[token.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(token.Substring(2 * i, 2), 16);
            return bytes;
        }

        public static Version GetVersion(IAssemblyName Name)
        {
            return new Version(((GACAssemblyName)Name).Version);
        }

        public static bool InstallAssembly(string AssemblyPath)
        {
            return GacUtil("-i \"" + AssemblyPath + "\"");
        }

        public static bool UnInstallAssembly(string AssemblyFullName)
        {
            return GacUtil("-u \"" + AssemblyFullName + "\"");
        }

        private static bool GacUtil(string Arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("gacutil", Arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(info))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
