/*
 * Loads dynamic GUI attributes for MidafenSystemOrComponent from MidafenSystemOrComponentData rows
 * with string keys. The expression tells the base which data property leads back to the item.
 */
using Domain;
using Infrastructure.ORM;
using Domain.DynGui;
using System.Linq.Expressions;

namespace Desktop.Reports.CustomSources.Midafen
{
	class MidafenDynamicGuiAttributesItemLoader : DynamicGuiAttributesItemLoader<MidafenSystemOrComponent, MidafenSystemOrComponentData, string>
	{
		public MidafenDynamicGuiAttributesItemLoader(IDbItemBuilderFactory builderFactory)
			: base(builderFactory, (Expression<System.Func<MidafenSystemOrComponentData, MidafenSystemOrComponent>>)(data => (data.MidafenSystemOrComponent))) { }
	}
}
