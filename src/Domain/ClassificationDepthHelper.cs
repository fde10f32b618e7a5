using Infrastructure.Data;

namespace Domain
{
	/// <summary>
	/// Handed to the occurrence property mapper settings with the executer of the classification
	/// tables; nothing calls its members.
	/// </summary>
	public class ClassificationDepthHelper
	{
		public ClassificationDepthHelper(ISqlExecuter sqlExecuter)
		{
		}
	}
}
