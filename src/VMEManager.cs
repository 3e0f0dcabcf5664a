/*
 * Declares two delegate types that each take a property Hashtable and return a string.
 */
namespace VMEManagerx64
{
	public delegate string CommandCall(System.Collections.Hashtable htProps, bool lSilent);
	public delegate string ProcessCall(string sResponse, System.Collections.Hashtable htProps);
}
