// Stand-in for C1.Util.Localization.C1Localizer, the maker's string localizer, which is not served.
// Every key the code passes is its own English text, so the text is returned as it is.
namespace C1.Util.Localization
{
	/// <summary>
	/// Looks up the localized text of a message.
	/// </summary>
	public static class C1Localizer
	{
		/// <summary>
		/// Returns the text for a key; the keys are the English texts.
		/// </summary>
		public static string GetString(string key)
		{
			return key;
		}
	}
}
