using Domain;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// An article a component can be imported as: an existing one, or one still to be made
	/// (Article is null then).
	/// </summary>
	public interface IImportArticle
	{
		string Name { get; }

		/// <summary>
		/// The text shown in the article choice.
		/// </summary>
		string Label { get; }

		Article Article { get; }
	}
}
