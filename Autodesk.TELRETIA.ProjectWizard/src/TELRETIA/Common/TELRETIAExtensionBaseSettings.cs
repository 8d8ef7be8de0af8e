using System.IO;
using System.Xml;

namespace TELRETIA.Common
{
    /// <summary>
    /// Settings of an extension read from the XML files of a folder: every element of every file is
    /// handed to OnParse, which a derived class overrides for the elements it knows.
    /// </summary>
    internal class TELRETIAExtensionBaseSettings
    {
        protected Autodesk.TELRETIA.Common.TELRETIAContext Context;

        public TELRETIAExtensionBaseSettings(Autodesk.TELRETIA.Common.TELRETIAContext Ctx)
        {
            Context = Ctx;
        }

        /// <summary>
        /// Parses one element; false stops the load.
        /// </summary>
        public virtual bool OnParse(XmlNode Node)
        {
            return true;
        }

        /// <summary>
        /// Reads the folder's XML files in name order. A missing folder gives false.
        /// </summary>
        public bool LoadSettings(string Folder)
        {
            if (!Directory.Exists(Folder))
                return false;

            string[] Files = Directory.GetFiles(Folder, "*.xml");
            System.Array.Sort(Files);
            foreach (string File in Files)
            {
                XmlDocument Document = new XmlDocument();
                Document.XmlResolver = null;
                Document.Load(File);
                if (!Parse(Document.DocumentElement))
                    return false;
            }
            return true;
        }

        private bool Parse(XmlNode Node)
        {
            if (!OnParse(Node))
                return false;
            foreach (XmlNode Child in Node.ChildNodes)
                if (Child.NodeType == XmlNodeType.Element && !Parse(Child))
                    return false;
            return true;
        }
    }
}
