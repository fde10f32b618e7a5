using System.Collections.Generic;
using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;
using Domain;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Rooms;
using Infrastructure.ORM;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows
{
    /// <summary>
    /// Supplies the rows of the external comparison control, each pairing an external item with a
    /// stored record and a linked or not linked status. Linked pairs, unlinked externals and
    /// unmatched stored records come from separate calls and are unioned, so each call should
    /// return only its own kind of row to avoid duplicates.
    /// </summary>
    public interface IOccurrenceMatchResultRowViewModelProvider
    {
        /// <summary>
        /// The ViewModels should have the following in order to support the comparison control
        /// ExternalArticle/Article with status LINKED
        /// ExternalArticle/EmptyArticle with status NOT LINKED
        /// EmptyExternalArticle/Article with status NOT LINKED
        /// 
        /// The control / Union of the two lists will add tracking relevant columns
        /// </summary>
        IEnumerable<BaseRowViewModel> GetRowViewModelsForLinkedItems(IEnumerable<ILinkedItem<IExternalArticle, Article>> selectedLinkedItems, IEnumerable<IAttributeDefinition> attributes);

        /// <summary>
        /// Should return ViewModels with the status ExternalArticle/EmptyArticle NOT LINKED
        /// </summary>
        IEnumerable<BaseRowViewModel> GetRowViewModelsForUnlinkedItems(IEnumerable<IExternalArticle> externalArticles);

        /// <summary>
        /// Should return ViewModels with the status EmptyExternalArticle/Article NOT LINKED
        /// </summary>
        IEnumerable<BaseRowViewModel> GetRowViewModelsForArticles(IEnumerable<Article> articles, IEnumerable<IAttributeDefinition> attributeDefinitions);

        /// <summary>
        /// Should return ViewModels with the status ExternalRoom/Room LINKED
        /// </summary>
        IEnumerable<BaseRowViewModel> GetRowViewModelsForLinkedRooms(IEnumerable<ILinkedItem<IExternalRoom, Room>> selectedLinkedRooms, IEnumerable<IAttributeDefinition> attributeDefinitions);

        /// <summary>
        /// Should return ViewModels with the status ExternalRoom/EmptyRoom NOT LINKED
        /// Since they do not have room, the status NOT_LINKED is needed to note that the rows are added to the control / list as Union of this list and other lists needs to add additional columns
        /// </summary>
        IEnumerable<BaseRowViewModel> GetRowViewModelsForUnlinkedRooms(IEnumerable<IExternalRoom> externalRooms);

        /// <summary>
        /// Should return ViewModels with the status EmptyExternalRoom/Room NOT LINKED
        /// </summary>
        IEnumerable<BaseRowViewModel> GetRowViewModelsForRooms(IEnumerable<Room> rooms, IEnumerable<IAttributeDefinition> attributeDefinitions);
    }
}
