/*
 * Stands in for Visual Studio through Castle DynamicProxy interface proxies with no target. Each
 * proxy's interceptor looks up a handler by the name of the called method, so property reads
 * arrive as "get_X". Toolbox items, executed commands and solution additions are recorded in
 * public lists for the caller to print. Open wraps a project file as an XDocument: references and
 * items are proxies over its XML elements, edits change the document in memory, and only
 * Project.Save writes it to disk. Collections rebuild their proxies on each enumeration, so they
 * reflect the latest changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Castle.DynamicProxy;
using EnvDTE;
using VSLangProj;

namespace WizardHost
{
    /// <summary>
    /// Plays Visual Studio (not rebuilt here) for the wizard: only the DTE members the wizard calls,
    /// over a project file on disk. Each stand-in is a proxy whose members run the handlers given
    /// by member name ("get_Name", "Remove", ...).
    /// </summary>
    public class VisualStudio
    {
        /// <summary>
        /// One shared generator lets Castle reuse the proxy types it has already built.
        /// </summary>
        static readonly ProxyGenerator Generator = new ProxyGenerator();
        /// <summary>
        /// Elements are looked up in this namespace, so a project file whose elements lack it
        /// yields no references or items.
        /// </summary>
        static readonly XNamespace MSBuild = "http://schemas.microsoft.com/developer/msbuild/2003";

        public readonly List<string> ToolboxItems = new List<string>();
        public readonly List<string> Commands = new List<string>();
        public readonly List<string> AddedProjects = new List<string>();
        public readonly DTE Dte;
        readonly List<string> tabs = new List<string>();

        /// <summary>
        /// Handlers are keyed by method name alone, so overloads share one handler. Any member
        /// without a handler throws NotImplementedException with a name such as "ToolBox.Refresh",
        /// which shows what the wizard called that is not played here.
        /// </summary>
        class Members : IInterceptor
        {
            public Dictionary<string, Func<object[], object>> Handlers = new Dictionary<string, Func<object[], object>>();

            public void Intercept(IInvocation invocation)
            {
                Func<object[], object> handler;
                if (!Handlers.TryGetValue(invocation.Method.Name, out handler))
                    throw new NotImplementedException(invocation.Method.DeclaringType.Name + "." + invocation.Method.Name);
                // Arguments arrive as an array in declaration order; for void members the
                // handler's null return is simply ignored.
                invocation.ReturnValue = handler(invocation.Arguments);
            }
        }

        /// <summary>
        /// A later entry with the same member name replaces an earlier one.
        /// </summary>
        static T Fake<T>(params (string Member, Func<object[], object> Handler)[] members) where T : class
        {
            Members interceptor = new Members();
            foreach (var member in members)
                interceptor.Handlers[member.Member] = member.Handler;
            return Generator.CreateInterfaceProxyWithoutTarget<T>(interceptor);
        }

        static T Collection<T>(Func<IEnumerable> items, params (string Member, Func<object[], object> Handler)[] members) where T : class
        {
            // GetEnumerator calls items() afresh on each foreach, so enumeration sees the current
            // state rather than a snapshot from creation.
            return Fake<T>(members.Concat(new (string, Func<object[], object>)[] { ("GetEnumerator", a => items().GetEnumerator()) }).ToArray());
        }

        static Properties PropertiesOf(params (string Name, Func<object> Get, Action<object> Set)[] properties)
        {
            // Each property's Get runs when Value is read, not when the collection is built.
            return Collection<Properties>(() => properties.Select(p => Fake<Property>(("get_Name", a => p.Name), ("get_Value", a => p.Get()),
                ("set_Value", a => { p.Set(a[0]); return null; }))).ToList());
        }

        public VisualStudio()
        {
            // Add records the tab name and returns a fresh tab proxy. Enumeration builds new
            // proxies from the recorded names.
            ToolBoxTabs toolboxTabs = Collection<ToolBoxTabs>(() => tabs.Select(Tab).ToList(),
                ("Add", a => { tabs.Add((string)a[0]); return Tab((string)a[0]); }));
            ToolBox toolbox = Fake<ToolBox>(("get_ToolBoxTabs", a => toolboxTabs));
            // Windows.Item returns the toolbox window whatever key it is given.
            Window toolboxWindow = Fake<Window>(("get_Object", a => toolbox));
            Dte = Fake<DTE>(
                ("get_Windows", a => Fake<Windows>(("Item", b => toolboxWindow))),
                ("ExecuteCommand", a => { Commands.Add((string)a[0]); return null; }),
                ("get_Solution", a => Fake<Solution>(("AddFromFile", b => { AddedProjects.Add((string)b[0]); return null; }))));
        }

        ToolBoxTab Tab(string name)
        {
            // Items are stored as "tab/item", so adding "Beam" to tab "Sample" records
            // "Sample/Beam" and get_Name gives back "Beam". Matching on name plus "/" keeps tab
            // "A" from listing the items of tab "AB".
            ToolBoxItems items = Collection<ToolBoxItems>(
                () => ToolboxItems.Where(i => i.StartsWith(name + "/")).Select(i => Fake<ToolBoxItem>(("get_Name", b => i.Substring(name.Length + 1)))).ToList(),
                ("Add", a => { ToolboxItems.Add(name + "/" + a[0]); return null; }));
            return Fake<ToolBoxTab>(("get_Name", a => name), ("Activate", a => null), ("get_ToolBoxItems", a => items));
        }

        /// <summary>
        /// The project that Visual Studio generated from the template, read from its project file;
        /// Save writes the changes back.
        /// </summary>
        public Project Open(string FileName)
        {
            XDocument document = XDocument.Load(FileName);
            string folder = Path.GetDirectoryName(FileName);
            Project project = null;

            Func<XElement, Reference> reference = null;
            reference = element => Fake<Reference>(
                ("get_Name", a => (string)element.Attribute("Include")),
                ("get_Path", a => (string)element.Element(MSBuild + "HintPath") ?? Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), element.Attribute("Include").Value + ".dll")),
                ("get_CopyLocal", a => (string)element.Element(MSBuild + "Private") != "False"),
                ("set_CopyLocal", a => { element.SetElementValue(MSBuild + "Private", (bool)a[0] ? "True" : "False"); return null; }),
                ("Remove", a => { element.Remove(); return null; }));
            // ToList takes a snapshot, so Remove can be called on references while they are being
            // enumerated.
            Func<IEnumerable<XElement>> references = () => document.Descendants(MSBuild + "Reference").ToList();
            References refs = Collection<References>(() => references().Select(reference).ToList(),
                ("Add", a =>
                {
                    // Include gets the file name without its extension, and HintPath gets the full
                    // path that was passed in.
                    XElement added = new XElement(MSBuild + "Reference", new XAttribute("Include", Path.GetFileNameWithoutExtension((string)a[0])), new XElement(MSBuild + "HintPath", a[0]));
                    // The new reference goes after the last existing one, which needs at least one
                    // Reference in the file; Last throws on none.
                    references().Last().AddAfterSelf(added);
                    return reference(added);
                }));

            Func<XElement, ProjectItem> item = element =>
            {
                string include = element.Attribute("Include").Value;
                // Rooted paths or paths containing ":\" are kept as they are; others resolve
                // against the project folder, so "Class1.cs" becomes folder\Class1.cs.
                string path = Path.IsPathRooted(include) || include.Contains(":\\") ? include : Path.Combine(folder, include);
                return Fake<ProjectItem>(("get_ProjectItems", a => null),
                    ("get_Properties", a => PropertiesOf(("FullPath", () => path, v => { }), ("IsLink", () => element.Element(MSBuild + "Link") != null, v => { }))),
                    ("Delete", a => { element.Remove(); if (File.Exists(path)) File.Delete(path); return null; }));
            };
            // Compile and None elements are gathered together in document order.
            Func<List<XElement>> items = () => document.Descendants().Where(e => e.Name == MSBuild + "Compile" || e.Name == MSBuild + "None").ToList();
            ProjectItems projectItems = Collection<ProjectItems>(() => items().Select(item).ToList(),
                ("get_Count", a => items().Count),
                ("Item", a => item(items()[(int)a[0] - 1])),
                ("AddFromFile", a =>
                {
                    // Files added this way get a Link child, so their IsLink property then reads
                    // true.
                    XElement added = new XElement(MSBuild + "Compile", new XAttribute("Include", a[0]), new XElement(MSBuild + "Link", Path.GetFileName((string)a[0])));
                    // The new item is placed after the last Compile or None element, which needs
                    // at least one of them to exist.
                    items().Last().AddAfterSelf(added);
                    return item(added);
                }));

            // The post-build element is found once, when the project is opened; without one,
            // Properties is empty and PostBuildEvent cannot be set.
            XElement postBuild = document.Descendants(MSBuild + "PostBuildEvent").FirstOrDefault();
            VSProject vsProject = Fake<VSProject>(("get_References", a => refs));
            project = Fake<Project>(
                ("get_Object", a => vsProject),
                ("get_ProjectItems", a => projectItems),
                ("get_Properties", a => postBuild == null ? PropertiesOf() : PropertiesOf(("PostBuildEvent", () => postBuild.Value, v => postBuild.Value = (string)v))),
                ("Save", a => { document.Save((string)a[0]); return null; }),
                ("get_FullName", a => FileName),
                ("get_Name", a => Path.GetFileNameWithoutExtension(FileName)),
                ("get_DTE", a => Dte));
            return project;
        }
    }
}
