using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Documents.Proofing;

namespace Frontend.Controls.WPF.RichTextControl
{
	/// <summary>
	/// Checks words with the spell checker that WPF's own text boxes use (the system's speller for
	/// the current input language).
	/// </summary>
	public class NativeSpellChecker : ISpellChecker
	{
		private readonly TextBox probe = new TextBox();

		public NativeSpellChecker()
		{
			SpellCheck.SetIsEnabled(probe, true);
		}

		public bool CheckWordIsCorrect(string word)
		{
			return GetError(word) == null;
		}

		public IEnumerable<string> GetSuggestions(string word)
		{
			SpellingError error = GetError(word);
			return error == null ? Enumerable.Empty<string>() : error.Suggestions.ToList();
		}

		private SpellingError GetError(string word)
		{
			if (string.IsNullOrWhiteSpace(word))
			{
				return null;
			}
			probe.Text = word;
			return probe.GetSpellingError(0);
		}
	}
}
