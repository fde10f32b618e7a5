/*
 * Plain data item that links a cloud URN to a Revit model, its parent model and a project.
 */
using Infrastructure.ORM;

namespace Domain.Cloud
{
	public class CloudModel : DbParametricItem
	{
		public int Id { get; set; }

		public string CloudUrn { get; set; }

		public string RevitModelId { get; set; }

		public string ParentRevitModelId { get; set; }

		public string ProjectId { get; set; }
	}
}
