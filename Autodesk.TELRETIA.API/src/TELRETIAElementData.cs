/*
 * Base type for element data passed to IAutomation; subclasses can override GetShortDescription.
 */
namespace Autodesk.TELRETIA.API
{
    public class TELRETIAElementData
    {
        public virtual string GetShortDescription()
        {
            return "";
        }
    }
}
