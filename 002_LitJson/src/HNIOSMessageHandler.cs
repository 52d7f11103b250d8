/*
 * The game's own handler of the messages the iOS side of the app sends: AppController hands each
 * message to the public method of that name on its handlers. The game answers none of them itself,
 * so this handler has no message method and lets every message pass on down the chain.
 */
public class HNIOSMessageHandler
{
	public static readonly HNIOSMessageHandler instance = new HNIOSMessageHandler();
}
