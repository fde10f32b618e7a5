using Domain.DynGui;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Builds the import columns of a dynamic form: one DynamicImportAttribute for each data field
	/// of the window cache, in the form's order (flag, group, group element, field). GUI-only fields
	/// hold no data and get none.
	/// </summary>
	public static class DynamicImportAttributeBuilder
	{
		public static __Array Build(WindowCache oWindowCache, FieldDataManager oFM, Project oProject)
		{
			__Array aAttributes = new __Array(new __Usual[0]);
			if (oWindowCache == null)
			{
				return aAttributes;
			}
			foreach (FlagCache oFlag in oWindowCache.Flags)
			{
				foreach (GroupCache oGroup in oFlag.Groups)
				{
					foreach (GroupElementCache oGroupElement in oGroup.GroupElements)
					{
						foreach (FieldCache oField in oGroupElement.Fields)
						{
							if (oField.IsGui)
							{
								continue;
							}
							XSharp.RT.Functions.AAdd(aAttributes, new DynamicImportAttribute(oField, oFM, oProject));
						}
					}
				}
			}
			return aAttributes;
		}
	}
}
