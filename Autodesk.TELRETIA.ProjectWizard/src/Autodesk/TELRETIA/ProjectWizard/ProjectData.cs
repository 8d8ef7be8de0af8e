namespace Autodesk.TELRETIA.ProjectWizard
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// A context of the extension (a host such as Revit or Robot): unchecked, its files, folders and
    /// references are dropped from the generated project. Names are in lower case.
    /// </summary>
    class ContextData
    {
        public string Name;
        public string Description;
        public string Condition;
        public bool Checked;
        public List<string> Files = new List<string>();
        public List<string> Folders = new List<string>();
        public List<string> References = new List<string>();
    }

    /// <summary>
    /// A project template and the wizard it opens ("extension").
    /// </summary>
    class ProjectTemplate
    {
        public string Name;
        public string Wizard;
    }

    /// <summary>
    /// An option of the dialog: Tag in the template files becomes ValueTrue or ValueFalse.
    /// </summary>
    class ProjectOption
    {
        public string Name;
        public string Tag;
        public string Description;
        public string ValueTrue;
        public string ValueFalse;
        public string And;
        public string Value;
        public string Context;
        public bool Supported;
    }

    /// <summary>
    /// A toolbox tab and the items the wizard adds to it.
    /// </summary>
    class ProjectToolbox
    {
        public string Name;
        public List<ProjectToolboxItem> Items = new List<ProjectToolboxItem>();
    }

    class ProjectToolboxItem
    {
        public ProjectToolboxItemType Type;
        public string Name;
        public string Assembly;
    }

    /// <summary>
    /// A C# project file, read for its project GUID.
    /// </summary>
    class CSProj
    {
        public string ProjectGuid = "";

        public CSProj(Autodesk.TELRETIA.Common.TELRETIAContext Ctx)
        {
        }

        public void Load(string FileName)
        {
            XmlDocument Document = new XmlDocument();
            Document.Load(FileName);
            foreach (XmlNode Node in Document.GetElementsByTagName("ProjectGuid"))
                ProjectGuid = Node.InnerText;
        }
    }
}
