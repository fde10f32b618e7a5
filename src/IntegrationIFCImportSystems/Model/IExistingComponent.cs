namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// A component already in a system of the project, which an imported component may be joined to.
	/// </summary>
	public interface IExistingComponent
	{
		int Id { get; }

		string Number { get; }

		string Name { get; }

		string Label { get; }

		string ClassificationCode { get; }

		bool Editable { get; }
	}
}
