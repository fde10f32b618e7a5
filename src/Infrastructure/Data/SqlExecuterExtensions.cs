namespace Infrastructure.Data
{
    public static class SqlExecuterExtensions
    {
        /// <summary>Runs a query that takes no parameters.</summary>
        public static ISqlEnumerableResult ExecuteQuery(this ISqlExecuter executer, string command) => executer.ExecuteQuery(command, new ParamDictionary());
    }
}
