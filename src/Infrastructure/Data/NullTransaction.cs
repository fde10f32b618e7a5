namespace Infrastructure.Data
{
    /// <summary>
    /// A transaction that holds nothing open: commit and rollback only mark it completed. It stands
    /// where no real transaction has been begun yet.
    /// </summary>
    public class NullTransaction : ISqlTransaction
    {
        public bool IsCompleted { get; private set; }

        public void Commit() => IsCompleted = true;

        public void Rollback() => IsCompleted = true;

        public void Savepoint(string name)
        {
        }

        public void RollbackSavepoint(string name)
        {
        }

        public void Dispose()
        {
        }
    }
}
