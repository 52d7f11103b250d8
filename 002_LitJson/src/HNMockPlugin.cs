/*
 * Exposes plugin-style lifecycle calls as static methods whose only effect is a debug log line
 * naming the call.
 */
using System.Text;

public class HNMockPlugin {
	
	public static void init(params object[] args)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("HNMockPlugin init() with args: ");
        // Each argument is followed by ", ", so init("a", 3) logs "...args: a, 3, ", and a null
        // argument throws on ToString.
        foreach(var t in args)
        {
            sb.Append(t.ToString() + ", ");
        }
        HNDebug.Log(sb.ToString());
	}
	
	public static void startSession()
    {
        HNDebug.Log("HNMockPlugin startSession()");
	}
	
	public static void endSession()
    {
        HNDebug.Log("HNMockPlugin endSession()");
	}
	
	public static void onStart()
    {
        HNDebug.Log("HNMockPlugin onStart()");
	}
	
	public static void onStop()
    {
        HNDebug.Log("HNMockPlugin onStop()");
		}
	
	public static void onDestroy()
    {
        HNDebug.Log("HNMockPlugin onDestroy()");
	}
	
}
