/*
 * Lazily creates one shared resource manager for the executing assembly and hands it out.
 * GetDefault and Get both route through Load with the name "res".
 */
using System.Runtime.InteropServices;
using System.Reflection;
using System.Resources;

namespace ResourceAccess
{
	[ComVisible(false)]
	internal class ResourceProvider
	{
    private static Autodesk.Common.AResourcesControl.Manager manager;

    public ResourceProvider() { }

		public static Autodesk.Common.AResourcesControl.Manager GetDefault()
		{
      return ResourceProvider.Load("res", 1);
		}
    public static Autodesk.Common.AResourcesControl.Manager Get(long _language)
    {
      return ResourceProvider.Load("res", _language);
    }

    public static Autodesk.Common.AResourcesControl.Manager Load(string _name, long _language)
		{
			// Only the first call builds the manager. Later calls return it unchanged, so their
			// name and language arguments have no effect.
			if (object.ReferenceEquals(ResourceProvider.manager, null))
			{
        ResourceProvider.manager = new Autodesk.Common.AResourcesControl.Manager(Assembly.GetExecutingAssembly(), _language, _name);
        // If loading for the requested language fails, language 1 is set and loading is retried.
        // The manager is returned whether or not that retry succeeds.
        if (!ResourceProvider.manager.Loaded())
        {
          ResourceProvider.manager.Language = 1;
          ResourceProvider.manager.Load();
        }
			}
      return ResourceProvider.manager;
		}
	}
}
