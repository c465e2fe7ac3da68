// Stand-in for the code's hidden string table, which is not here. It decodes nothing: each id
// stands for itself, so GetString(-1839638467) returns "-1839638467".
using System.Globalization;

public static class ResourceStrings
{
	public static string GetString(int id)
	{
		return id.ToString(CultureInfo.InvariantCulture);
	}
}
