/*
 * Stored definition of a composite attribute: a format picture, the ids of the columns it
 * combines, and how it is labelled, grouped and ordered.
 */
using Infrastructure.ORM;

namespace Domain.CompositeAttributes
{
	public class CompositeAttribute : DbParametricItem
	{
		public int Id { get; set; }

		public string TargetType { get; set; }

		public string[] Columns { get; set; }

		public string Picture { get; set; }

		public string Name { get; set; }

		public string GroupName { get; set; }

		public string Tooltip { get; set; }

		public int Position { get; set; }

		public bool ShowInPane { get; set; }
	}
}
