/*
 * Document record that adds an UpdatedBy user reference to DbParametricItem.
 */
using Domain;
using Infrastructure.ORM;

namespace Desktop.Reports.CustomSources.Midafen
{
	class MidafenDocumentInfo : DbParametricItem
	{
		public GaltenixUser UpdatedBy { get; set; }
	}
}
