namespace Integration.Ifc
{
using Infrastructure;

    public interface IIfcOccurrenceSyncer
    {
        /// <summary>
        /// When shouldUpdateGaltenixItem is false, the flag is passed unchanged to each item's
        /// sync.
        /// </summary>
        void Sync(MatchSettings settings, IProgressNotifier progressNotifier, bool shouldUpdateGaltenixItem);
    }
}
