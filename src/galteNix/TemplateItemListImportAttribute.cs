/*
 * An import attribute that also carries an equipment list type, set at construction and exposed
 * read-only.
 */
using XSharp;
using Torvoza.Galtenix.Classes;

public class TemplateItemListImportAttribute : SimpleImportAttribute
{
	private Domain.EquipmentListType oListType;

	public virtual Domain.EquipmentListType EquipmentListType
	{
		get { return oListType; }
	}

	public TemplateItemListImportAttribute(string cName, __Symbol symAssign, string cDataType, Project oProject, Domain.EquipmentListType oListType)
		: base(cName, symAssign, cDataType, oProject)
	{
		this.oListType = oListType;
	}
}
