/*
 * Supplies fixed sample text for a report's name, description, status and icon, with no logic or
 * state.
 */
namespace Desktop.Reports
{
	class DesignTimeVm
	{
		public string Name => "Report Name";
		public string Description => "Lorem ipsum dolor sit amet, consectetuer adipiscing elit. Maecenas porttitor congue massa. Fusce posuere, magna sed pulvinar ultricies, purus lectus malesuada libero, sit amet commodo magna eros quis urna.";
		public string Status => "Shared Created By Alex";
		public string Icon => "PdfIcon";
	}
}
