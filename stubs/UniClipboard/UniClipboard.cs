// Stand-in for the UniClipboard plugin: the clipboard is the process's own, held in memory.
public class UniClipboard
{
	private static string s_text = string.Empty;

	public static void SetText(string str)
	{
		s_text = str;
	}
}
