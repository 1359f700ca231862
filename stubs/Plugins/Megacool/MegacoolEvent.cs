/*
 * Stand-in for the Megacool SDK's MegacoolEvent (a share-opened event; never raised here).
 */
public class MegacoolEvent
{
	public bool FirstSession { get; private set; }
}
