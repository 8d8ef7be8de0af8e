/*
 * Entry point that exposes the IReinforcement and IAutomation members as read-only properties.
 */
namespace Autodesk.TELRETIA.API
{
    public interface IExtensionAPI
    {
        IReinforcement Reinforcement { get;}
        IAutomation Automation { get; }
    }
}
