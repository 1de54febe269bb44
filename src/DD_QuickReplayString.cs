// The game's nickname character filter: keeps Hangul, Latin letters, digits and spaces, drops every other character.
using System.Text;

public static class DD_QuickReplayString
{
	public static string RemoveUnvalidatedCharacters(string text)
	{
		if (text == null)
		{
			return null;
		}
		StringBuilder sb = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			bool hangul = (c >= '\uAC00' && c <= '\uD7A3') || (c >= '\u3131' && c <= '\u318E');
			bool latin = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
			bool digit = c >= '0' && c <= '9';
			if (hangul || latin || digit || c == ' ')
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}
}
