using Domain;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Adapter exposing a project occurrence and its component classification to the import.
	/// </summary>
	public class ImportComponent : IImportComponent
	{
		private readonly IImportComponentClassification classification;

		public ImportComponent(Occurrence occurrence, IImportComponentClassification classification)
		{
			Occurrence = occurrence;
			this.classification = classification;
		}

		/// <summary>
		/// The classification as the occurrence's classification attribute reads it; anything but
		/// an entry gives no classification.
		/// </summary>
		public ImportComponent(Occurrence occurrence, object classificationEntry)
			: this(occurrence, classificationEntry is ClassificationEntry entry ? new ImportComponentClassification(entry) : null)
		{
		}

		public Occurrence Occurrence { get; private set; }

		public int Id
		{
			get { return Occurrence.Id; }
		}

		public string Number
		{
			get { return Occurrence.ClassificationNumber; }
		}

		public string Name
		{
			get { return Occurrence.Article?.Name; }
		}

		public string Label
		{
			get { return string.IsNullOrEmpty(Name) ? Number : Number + " " + Name; }
		}

		public string ClassificationCode
		{
			get { return classification?.Classification; }
		}

		/// <summary>
		/// The loader reads no rights, so every occurrence it finds may be joined.
		/// </summary>
		public bool Editable
		{
			get { return true; }
		}

		public int PrimarySystemId
		{
			get { return Occurrence.PrimarySystemId; }
		}

		public IImportComponentClassification GetClassification()
		{
			return classification;
		}
	}
}
