// Stand-in for UnityEngine.UnityException: the exception the engine (and the game) throws for its own errors.
namespace UnityEngine
{
	public class UnityException : System.Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
