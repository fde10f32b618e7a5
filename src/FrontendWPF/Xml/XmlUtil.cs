using System.Security;

namespace Frontend.WPF.Xml
{
	/// <summary>
	/// Helpers for writing text into XML/HTML markup.
	/// </summary>
	public static class XmlUtil
	{
		/// <summary>
		/// Escapes the characters that XML markup reserves (&amp; &lt; &gt; &quot; &apos;).
		/// </summary>
		public static string XmlEncode(string text)
		{
			return text == null ? string.Empty : SecurityElement.Escape(text);
		}
	}
}
