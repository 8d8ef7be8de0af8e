/*
 * Pairs a command type with an optional payload object; the one-argument constructor leaves the
 * payload null.
 */
namespace Autodesk.TELRETIA.Common
{
	public class TELRETIACommand
	{
		public TELRETIACommand(TELRETIACommandType Command) : this(Command, null)
		{
			
		}
		
		public TELRETIACommand(TELRETIACommandType Command, object CommandObject)
		{
			this.Command = Command;
			this.CommandObject = CommandObject;
		}
		
		public TELRETIACommandType Command;
		public object CommandObject;
	}
}
