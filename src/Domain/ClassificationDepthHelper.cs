using Infrastructure.Data;

namespace Domain
{
	/// <summary>
	/// Handed to the occurrence property mapper settings with the executer of the classification
	/// tables; the files of the first commit make it and call none of its members.
	/// </summary>
	public class ClassificationDepthHelper
	{
		public ClassificationDepthHelper(ISqlExecuter sqlExecuter)
		{
		}
	}
}
