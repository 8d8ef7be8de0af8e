/*
 * Loads wizard configuration from XML settings files under an SDK folder and later rewrites the
 * placeholder values in per-file translation tables. LoadWizardSettings resets some collections,
 * then loads the "Configuration" folder and then a folder named after CurrentCultureInfoName, so a
 * languages section in the first load can pick the folder for the second. OnParse receives a node
 * and hands the sections it recognises to the ParseSettings methods, which fill the public lists
 * and dictionaries. After those are filled and the module fields are set, ReplaceTexts turns each
 * file's translation targets that equal a known placeholder or option tag into the final values.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;
using VSLangProj;
using System.Security;
using Microsoft.Win32;
using TELRETIA.Common;
namespace Autodesk.TELRETIA.ProjectWizard
{
	#region WizardSettings Class
	/// <summary>   
	/// Holds project settings.   
	/// </summary>   
	internal class WizardSettings : global::TELRETIA.Common.TELRETIAExtensionBaseSettings
	{
		#region Fields
		
		public bool AddSetup = false;
		/// <summary>
		/// Names the folder used by the second LoadSettings call. It is filled from an
		/// "environment" language only while it is still empty, so a value set beforehand is kept.
		/// </summary>
		public string CurrentCultureInfoName = "";
		public string BaseCultureInfoName = "";
		/// <summary>
		/// Set from the language whose "attribute" is "default". When several languages have it,
		/// the last one parsed wins.
		/// </summary>
		public string DefaultCultureInfoName = "";

		public string ProjectName = "";
		public string ProjectGUID = "";
		public string ModuleDescription = "";
		public string ModuleFullDescription = "";
		public string ModuleCategoryDescription = "";
		public string ModuleCategoryName = "";
		public string CompillationConditionsDefines = "";

		/// <summary>
		/// Maps category name to description. A repeated name overwrites the earlier description.
		/// </summary>
		public Dictionary<string, string> Categories = new Dictionary<string,string>();
		public Dictionary<string, string> SupportedLanguages = new Dictionary<string,string>();
		/// <summary>
		/// One entry per "file" node under "translation". Each entry carries its own
		/// source-to-target translation table, which ReplaceTexts rewrites.
		/// </summary>
		public List<ProjectFile> ProjectFiles = new List<ProjectFile>();
		/// <summary>
		/// Contexts are merged by name rather than duplicated; see ParseSettingsContexts.
		/// </summary>
		public List<ContextData> Contexts = new List<ContextData>();
		public List<ProjectTemplate> Templates = new List<ProjectTemplate>();
		public List<ProjectOption> Options = new List<ProjectOption>();
		public List<ProjectToolbox> Toolboxes = new List<ProjectToolbox>();

		/// <summary>
		/// Maps text name to description, with the last description read for a name kept.
		/// </summary>
		public Dictionary<string, string> Texts = new Dictionary<string,string>();
		#endregion
		#region Constructor
		/// <summary>    
		/// Holds context parameters.   
		/// </summary>   
		public WizardSettings(Autodesk.TELRETIA.Common.TELRETIAContext Ctx)
		:base(Ctx)
		{
		}
		#endregion
		/// <summary>   
		/// Loads the configuration and the current language settings.   
		/// </summary>   
		/// <param name="SDKPath">SDK path.</param>   
		public void LoadWizardSettings(string SDKPath)
		{
			// Only these three collections are reset. Options, Contexts, Templates, Toolboxes and
			// Texts keep their entries, so a second call adds to them.
			SupportedLanguages.Clear();
			ProjectFiles.Clear();
			Categories.Clear();
			LoadSettings(System.IO.Path.Combine(SDKPath, "Configuration"));
			// Runs after the configuration load because the languages section may set
			// CurrentCultureInfoName there. If it is still empty, Path.Combine returns SDKPath
			// itself and the SDK folder is loaded.
			LoadSettings(System.IO.Path.Combine(SDKPath, this.CurrentCultureInfoName));
		}

		/// <summary>   
		/// Recursive procedure to parse wizard.xml and lang.xml files.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public override bool OnParse(XmlNode Node)
		{
			// A node has one name, so at most one of these branches runs for it. All the section
			// parsers here return true, so in practice this method always returns true.
			if (TELRETIAExtensionXML.IsNode(Node, "languages"))
			{
				// A failing section parser stops parsing by passing false up to the caller.
				if (ParseSettingsLanguages(Node) == false)
						return false;
			}

			if (TELRETIAExtensionXML.IsNode(Node, "options"))
			{
				if (ParseSettingsOptions(Node) == false)
						return false;
			}
			if (TELRETIAExtensionXML.IsNode(Node, "categories"))
			{
				if (ParseSettingsCategories(Node) == false)
						return false;
			}
			if (TELRETIAExtensionXML.IsNode(Node, "contexts"))
			{
				if (ParseSettingsContexts(Node) == false)
						return false;
			}
			if (TELRETIAExtensionXML.IsNode(Node, "projects"))
			{
				if (ParseSettingsProjects(Node) == false)
						return false;
			}
			if (TELRETIAExtensionXML.IsNode(Node, "translation"))
			{
				if (ParseSettingsTranslation(Node) == false)
						return false;
			}
			if (TELRETIAExtensionXML.IsNode(Node, "texts"))
			{
				if (ParseSettingsTexts(Node) == false)
						return false;
			}
			// The toolbox is added to Toolboxes before its items are parsed, so it stays in the
			// list even when it has no control or html children.
			if (TELRETIAExtensionXML.IsNode(Node, "toolbox"))
			{
				ProjectToolbox TBX = new ProjectToolbox();
				TBX.Name = TELRETIAExtensionXML.GetAttributeAsString(Node, "name");
				this.Toolboxes.Add(TBX);
				if (ParseSettingsToolbox(Node, TBX) == false)
						return false;
			}

			return true;
		}

		/// <summary>   
		/// Parses the languages node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsLanguages(XmlNode Node)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "language"))
					{
						string sName = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						// A language listed again, for example in the culture folder after the
						// configuration folder, only replaces its description.
						if (SupportedLanguages.ContainsKey(sName) == true)
							SupportedLanguages[sName] = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description");
						else
							SupportedLanguages.Add(sName, TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description"));
						string sAttribute = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "attribute");
						if (sAttribute == "default") DefaultCultureInfoName = sName;
						// For example, if CurrentCultureInfoName is already "fr" and an
						// "environment" language "en" is read, BaseCultureInfoName becomes "en"
						// while the current culture stays "fr".
						if (sAttribute == "environment")
						{
							if (CurrentCultureInfoName == "")
								CurrentCultureInfoName = sName;
							BaseCultureInfoName = sName;
						}
					}
				}
			return true;
		}

		/// <summary>   
		/// Parses the texts node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsTexts(XmlNode Node)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "text"))
					{
						string sName = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						// A later "text" with the same name overwrites the earlier description.
						if (Texts.ContainsKey(sName) == true)
							Texts[sName] = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description");
						else
							Texts.Add(sName, TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description"));
					}
				}
			return true;
		}

		/// <summary>   
		/// Parses the options node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsOptions(XmlNode Node)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					// Options are appended with no check on name or tag. A repeated tag therefore
					// adds another replacement pass in ReplaceTexts.
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "option"))
					{
						ProjectOption Op = new ProjectOption();
						Op.Name = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						Op.Tag = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "tag");
						Op.Description = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description");
						// Supported decides whether ReplaceTexts writes ValueTrue or ValueFalse
						// for this option's tag.
						Op.Supported = TELRETIAExtensionXML.GetAttributeAsBool(Node.ChildNodes[i], "supported");
						Op.ValueTrue = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "true");
						Op.ValueFalse = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "false");
						Op.And = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "and");
						Op.Value = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "value");
						Op.Context = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "context");
						Options.Add(Op);
					}
				}
			return true;
		}

		/// <summary>   
		/// Parses the categories node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsCategories(XmlNode Node)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "category"))
					{
						string sName = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						if (Categories.ContainsKey(sName) == true)
							Categories[sName] = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description");
						else
							Categories.Add(sName, TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description"));
					}
				}
			return true;
		}

		/// <summary>   
		/// Parses the projects node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsProjects(XmlNode Node)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					// Templates are appended with no merging by name.
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "project"))
					{
						ProjectTemplate Template = new ProjectTemplate();
						Template.Name = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						Template.Wizard = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "wizard");
						this.Templates.Add(Template);
					}
				}
			return true;
		}
		/// <summary>   
		/// Parses the contexts node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsContexts(XmlNode Node)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "context"))
					{
						// A context whose name already exists is updated in place rather than
						// added again. This lets a later settings file extend it.
						bool bNewContext = true;
						ContextData Ctx = new ContextData();
						Ctx.Name = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						for (int j=0; j<this.Contexts.Count; ++j)
						{
							if (this.Contexts[j].Name == Ctx.Name)
							{
								// From here Ctx refers to the stored object, so the changes below
								// apply directly to the entry in Contexts.
								Ctx = this.Contexts[j];
								bNewContext = false;
								break;
							}
						}
						Ctx.Description = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "description");
						Ctx.Condition =TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "condition");
						// Checked is read only for a new context, so a later file cannot change
						// the initial checked state of an existing one.
						if (bNewContext == true)
							Ctx.Checked = TELRETIAExtensionXML.GetAttributeAsBool(Node.ChildNodes[i], "checked");
						// File, folder and reference names are appended to what the context
						// already holds, so a merged context collects entries from every file that
						// lists it.
						ParseContextData(Node.ChildNodes[i], Ctx);
						if (bNewContext == true)
							this.Contexts.Add(Ctx);
					}
				}
			return true;
		}
		/// <summary>   
		/// Recursive procedure to parse the files, folders and references of a context.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <param name="CtxData">Context data node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseContextData(XmlNode Node, ContextData CtxData)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					// The wrapper nodes "files", "folders" and "references" are all searched the
					// same way. A leaf is sorted by its own node name, not by the wrapper it sits
					// in.
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "files"))
						ParseContextData(Node.ChildNodes[i], CtxData);
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "folders"))
						ParseContextData(Node.ChildNodes[i], CtxData);
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "references"))
						ParseContextData(Node.ChildNodes[i], CtxData);
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "file"))
						CtxData.Files.Add(TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name").ToLower());
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "folder"))
						CtxData.Folders.Add(TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name").ToLower());
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "reference"))
						CtxData.References.Add(TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name").ToLower());
				}
			return true;
		}
		/// <summary>   
		/// Parses the translation node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsTranslation(XmlNode Node)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "file"))
					{
						ProjectFile PFile = new ProjectFile();
						// Name, extension and path are lower-cased, and ascii and project are read
						// as booleans.
						PFile.Name = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name").ToLower();
						PFile.Extension = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "extension").ToLower();
						PFile.SubPath = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "path").ToLower();
						PFile.ASCII = TELRETIAExtensionXML.GetAttributeAsBool(Node.ChildNodes[i], "ascii");
						PFile.Project = TELRETIAExtensionXML.GetAttributeAsBool(Node.ChildNodes[i], "project");
						// The file is added before its texts are read, and the texts are filled
						// into the same object through ParseSettingsTranslationFile.
						ProjectFiles.Add(PFile);
						ParseSettingsTranslationFile(Node.ChildNodes[i], PFile);
					}
				}
			return true;
		}
		/// <summary>   
		/// Parses the items of a toolbox node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <param name="TBX">Toolbox to fill.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsToolbox(XmlNode Node, ProjectToolbox TBX)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					// "control" and "html" children give the same name and assembly fields and
					// differ only in Type. Other child names are ignored.
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "control"))
					{
						ProjectToolboxItem TBXItem = new ProjectToolboxItem();
						TBXItem.Type = ProjectToolboxItemType.Control;
						TBXItem.Name = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						TBXItem.Assembly = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "assembly");
						TBX.Items.Add(TBXItem);
					}
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "html"))
					{
						ProjectToolboxItem TBXItem = new ProjectToolboxItem();
						TBXItem.Type = ProjectToolboxItemType.Html;
						TBXItem.Name = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "name");
						TBXItem.Assembly = TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "assembly");
						TBX.Items.Add(TBXItem);
					}
				}
			return true;
		}

		/// <summary>   
		/// Parses the translation texts of a file node.   
		/// </summary>   
		/// <param name="Node">Base node.</param>   
		/// <param name="PrjFile">Project file to fill.</param>   
		/// <returns>True or false depending on the result of the setup.</returns>   
		public bool ParseSettingsTranslationFile(XmlNode Node, ProjectFile PrjFile)
		{
			if (Node.HasChildNodes == true)
				for (int i=0; i<Node.ChildNodes.Count; ++i)
				{
					// When a source appears twice, the first target is kept and later ones are
					// ignored. This is the reverse of the last-wins rule used for Texts and
					// Categories.
					if (TELRETIAExtensionXML.IsNode(Node.ChildNodes[i], "text"))
						if (!PrjFile.Translation.ContainsKey(TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "source")))
							PrjFile.Translation.Add(TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "source"), TELRETIAExtensionXML.GetAttributeAsString(Node.ChildNodes[i], "target"));
				}
			return true;
		}

		/// <summary>   
		/// Replaces the placeholder texts in all project files.   
		/// </summary>   
		public void ReplaceTexts()
		{
			// Every placeholder is looked up among the translation targets, not the sources. A
			// target entry equal to "$TELRETIAModuleName$" becomes ProjectName, while its source
			// key is left as it is.
			foreach (ProjectFile PF in this.ProjectFiles)
			{
				ReplaceText(PF, "$TELRETIAModuleDescription$", this.ModuleDescription);
				ReplaceText(PF, "$TELRETIAModuleFullDescription$", this.ModuleFullDescription);
				ReplaceText(PF, "$TELRETIAModuleCategoryName$", this.ModuleCategoryName);
				ReplaceText(PF, "$TELRETIAModuleCategoryDescription$", this.ModuleCategoryDescription);
				ReplaceText(PF, "$TELRETIAModuleName$", this.ProjectName);
				ReplaceText(PF, "$TELRETIAProjectGUID$", this.ProjectGUID);
				// A new GUID is made for each file and each of the five placeholders, so the same
				// placeholder gets a different value in every file. The text is in the default
				// hyphenated form, with any braces trimmed and the hex letters upper-cased.
				ReplaceText(PF, "$TELRETIANewGUID1$", System.Guid.NewGuid().ToString().Trim("{}".ToCharArray()).ToUpper());
				ReplaceText(PF, "$TELRETIANewGUID2$", System.Guid.NewGuid().ToString().Trim("{}".ToCharArray()).ToUpper());
				ReplaceText(PF, "$TELRETIANewGUID3$", System.Guid.NewGuid().ToString().Trim("{}".ToCharArray()).ToUpper());
				ReplaceText(PF, "$TELRETIANewGUID4$", System.Guid.NewGuid().ToString().Trim("{}".ToCharArray()).ToUpper());
				ReplaceText(PF, "$TELRETIANewGUID5$", System.Guid.NewGuid().ToString().Trim("{}".ToCharArray()).ToUpper());
				// Option tags are processed after the fixed placeholders, in the order the options
				// were parsed.
				foreach (ProjectOption PO in this.Options)
					ReplaceText(PF, PO.Tag, PO.Supported == true ? PO.ValueTrue : PO.ValueFalse);
			}
		}
		/// <summary>   
		/// Replaces the first translation target equal to the source text.   
		/// </summary>   
		public void ReplaceText(ProjectFile pf, string Src, string Dst)
		{
			// ContainsValue skips the key scan when no target matches. Only the first matching key
			// in enumeration order is changed, so a placeholder used as the target of two sources
			// is replaced just once per call.
			if (pf.Translation.ContainsValue(Src))
				foreach (string key in pf.Translation.Keys)
				{
					if (pf.Translation[key] == Src)
					{
						// The break ends the loop right after this write, so enumeration of Keys
						// never resumes on a dictionary that has just been changed.
						pf.Translation[key] = Dst;
						break;
					}
				}
		}

	}
	#endregion
}
