/*
 * Runs two persisters on the same row, in order. The non-short-circuiting & means the second
 * persister runs even when the first returns false. The result is true only if both succeed.
 */
namespace Torvoza.Galtenix.Settings.Model.Persisters
{
    public class CompositePersister : IPersister
    {
        private readonly IPersister first;
        private readonly IPersister second;

        public CompositePersister(IPersister first, IPersister second)
        {
            this.first = first;
            this.second = second;
        }


        public bool Persist(SettingsRow row)
        {
            var firstResult = this.first.Persist(row);
            var secondResult = this.second.Persist(row);
            return firstResult & secondResult;
        }
    }
}
