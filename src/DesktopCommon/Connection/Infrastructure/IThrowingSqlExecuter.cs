using Infrastructure.Data;

namespace Desktop.Common.Connection.Infrastructure
{
	/// <summary>
	/// An executer whose database errors always reach the caller as exceptions.
	/// </summary>
	public interface IThrowingSqlExecuter : ISqlExecuter
	{
	}
}
