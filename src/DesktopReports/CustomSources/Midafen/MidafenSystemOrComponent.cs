/*
 * Item with a string Id, Room and ProjectEntity; MidafenSystemOrComponentMapper fills these
 * private setters through BindTo.
 */
using System.Linq.Expressions;
using Domain;
using Infrastructure.ORM;

namespace Desktop.Reports.CustomSources.Midafen
{
	public class MidafenSystemOrComponent : DbParametricItem, IHaveIdRead<string>
	{
		public Room Room { get; private set; }

		public string Id { get; private set; }
		
		public ProjectEntity ProjectEntity { get; private set; }
	}
}
