/*
 * Pairs an event type with an optional payload object; the one-argument form leaves the payload
 * null.
 */
namespace Autodesk.TELRETIA.Common
{
	public class TELRETIAEvent
	{
		public TELRETIAEvent(TELRETIAEventType Event) : this(Event, null)
		{
		}
		
		public TELRETIAEvent(TELRETIAEventType Event, object EventObject)
		{
			this.Event = Event;
			this.EventObject = EventObject;
		}
		
		public TELRETIAEventType Event;
		public object EventObject;
	}
}
