/*
 * Interfaces for the engine's system services: a shared context, module help, about box and level
 * by module name, tools, resources looked up by name, and an error list. The error list collects
 * errors by name with a tag and an optional image or level, can be shown modally or not over an
 * owner window, and raises ErrorsEventHandler.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.TELRETIA.Common
{
    public interface IREXSystem
    {
        /// <summary>
        /// Context can be read and written, whereas Modules, Tools, Resources and Errors only have
        /// getters.
        /// </summary>
        TELRETIAContext Context { get; set; }

        IREXSystemModules Modules { get; }
        IREXSystemTools Tools { get; }
        IREXSystemResources Resources { get; }

        IREXSystemErrors Errors { get; }

    }

    public interface IREXSystemErrors
    {
	    void AddError(string Name, string Description, object Tag);
	    void AddError(string Name, string Description, object Tag, Image ErrorImage);
        void AddError(string Name, string Description, object Tag, TELRETIAErrorLevel Level);

	    object GetTag(string Name);
	    string GetDescription(string Name);

	    void Clear();
	    int Count { get; }

	    bool Is { get; }

        string Caption { get; set; }
	    void Show(bool Modal, IWin32Window Parent);
        void Close();

        TELRETIAErrorContext Context { get; set; }

        event TELRETIAErrorsEventHandler ErrorsEventHandler;
    }

    public interface IREXSystemModules
    {
        /// <summary>
        /// Display help
        /// </summary>
	    /// <param name="Name">Modulename</param> 
        /// <param name="Context">Helpcontext</param> 
        void Help(string Name, long Context);

        /// <summary>
        /// Display AboutBox
        /// </summary>
	    /// <param name="Name">Modulename</param> 
        void About(string Name);

        /// <summary>
        /// Get level of module
        /// </summary>
	    /// <param name="Name">Modulename</param> 
        /// <returns>Returns ModuleLevel</returns>
        TELRETIALevel Level(string Name);
    }

    public interface IREXSystemResources
    {
        string Text(string Name);
	    Image Image(string Name);
	    Icon Icon(string Name);

        Icon EngineIcon();
        Icon EngineIcon(string Name);
    }

}
