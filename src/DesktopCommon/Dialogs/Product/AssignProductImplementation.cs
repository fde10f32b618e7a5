/*
 * Implements product-assignment strategies. Each one sets product_id on rows of the occurrence
 * table for a given product and reports which occurrence ids changed. Every database-backed
 * strategy runs a single UPDATE ... RETURNING occurrence_id through the injected
 * ISqlExecuterWithParams and walks the returned rows until EOF to collect the ids. It then wraps
 * them in a ResultContainer, choosing success or failure by result.Success. The strategies differ
 * only in the WHERE clause, which picks the occurrences that get the product, and AssignToNone
 * touches nothing. Assign reads product.Id, so the product must already be saved.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Dialogs.Product;
using Domain;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Desktop.Common.Dialogs.Product
{
    public abstract class AssignProductImplementation : IAssignProduct
    {
        public abstract IAssignProductResult Assign(IProduct product);
        
        /// <summary>
        /// Result value shared by all strategies. Its setters are private, so instances come only
        /// from Success or Failure.
        /// </summary>
        protected class ResultContainer : IAssignProductResult
        {
            public bool IsSuccessfull { get; private set; }
            public IEnumerable<int> AffectedOccurrenceIds { get; private set; }
            
            /// <summary>
            /// A list argument is stored as is. Any other sequence is copied with ToList, so a lazy
            /// query is enumerated once here rather than on each read of AffectedOccurrenceIds.
            /// </summary>
            public static ResultContainer Success(IEnumerable<int> occurrenceIds) => new ResultContainer
                {
                    IsSuccessfull = true,
                    AffectedOccurrenceIds = occurrenceIds as IList<int> ?? occurrenceIds.ToList()
                };

            /// <summary>
            /// A failure carries no ids, so callers get an empty sequence rather than null.
            /// </summary>
            public static ResultContainer Failure() => new ResultContainer
                {
                    IsSuccessfull = false,
                    AffectedOccurrenceIds = Enumerable.Empty<int>()
                };
        }
    }

    public class AssignToAllOccurrencesOfItem : AssignProductImplementation
    {
        private readonly ISqlExecuterWithParams sqlExecutor;
        private readonly Article article;
        
        public AssignToAllOccurrencesOfItem(ISqlExecuterWithParams sqlExecutor, Article article)
        {
            this.sqlExecutor = sqlExecutor;
            this.article = article;
        }


        /// <summary>
        /// Overwrites product_id on every occurrence of the article that the view lists with
        /// occurrence_permission at most 2, whether or not it already has a product. For product 10
        /// and article 3, each matching occurrence gets product_id 10, and its id comes back in the
        /// result.
        /// </summary>
        public override IAssignProductResult Assign(IProduct product)
        {
            var result = sqlExecutor.ExecuteQueryParams(
                "UPDATE occurrence SET product_id = ? WHERE occurrence_id IN " +
                "(SELECT v.occurrence_id FROM purchase_occurrence_view v WHERE v.occurrence_permission <= 2 AND v.article_id = ?) RETURNING occurrence_id", product.Id, article.Id);

            var occurrenceIds = new List<int>();

            // Ids are read before result.Success is checked. On failure the collected ids are
            // dropped and Failure is returned.
            while (!result.EOF)
            {
                occurrenceIds.Add(result.FieldGetIntByName("occurrence_id"));
                result.Skip(1);
            }

            return result.Success
                       ? ResultContainer.Success(occurrenceIds)
                       : ResultContainer.Failure();
        }
    }

    public class AssignToAllWithoutProductForItem : AssignProductImplementation
    {
        private readonly ISqlExecuterWithParams sqlExecutor;
        private readonly Article article;
        
        public AssignToAllWithoutProductForItem(ISqlExecuterWithParams sqlExecutor, Article article)
        {
            this.sqlExecutor = sqlExecutor;
            this.article = article;
        }

        /// <summary>
        /// Fills in only those occurrences of the article that have no product yet. Occurrences
        /// already tied to a product keep it.
        /// </summary>
        public override IAssignProductResult Assign(IProduct product)
        {
            var result = sqlExecutor.ExecuteQueryParams("UPDATE occurrence SET product_id=? WHERE article_id = ? AND product_id IS NULL " +
                        "RETURNING occurrence_id", product.Id, article.Id);
            
            var occurrenceIds = new List<int>();

            while (!result.EOF)
            {
                occurrenceIds.Add(result.FieldGetIntByName("occurrence_id"));
                result.Skip(1);
            }

            return result.Success
                       ? ResultContainer.Success(occurrenceIds)
                       : ResultContainer.Failure();
        }
    }

    public class AssignToNone : AssignProductImplementation
    {
        /// <summary>
        /// Makes no database call and always reports success with no affected occurrences, so
        /// "assign nothing" goes through the same Assign path as the other strategies.
        /// </summary>
        public override IAssignProductResult Assign(IProduct product)
        {
            return ResultContainer.Success(Enumerable.Empty<int>());
        }
    }

    public class AssignToOccurrencesWithoutProductForItem : AssignProductImplementation
    {
        private readonly ISqlExecuterWithParams sqlExecutor;
        private readonly IEnumerable<Occurrence> occurrences;
        private readonly Article article;

        public AssignToOccurrencesWithoutProductForItem(ISqlExecuterWithParams sqlExecutor, Article article, IEnumerable<Occurrence> occurrences)
        {
            this.sqlExecutor = sqlExecutor;
            this.article = article;
            this.occurrences = occurrences;
        }

        /// <summary>
        /// Updates the union of the listed occurrences and the article's occurrences that have no
        /// product. Example: listed ids {5, 7} and article 3 with unassigned occurrence 9 give 5, 7
        /// and 9, and occurrence 5 is overwritten even if it already had a product.
        /// </summary>
        public override IAssignProductResult Assign(IProduct product)
        {
           
            // The ids are bound as an int array to ANY(?). An empty list matches nothing there,
            // which leaves only the article condition.
            var result = sqlExecutor.ExecuteQueryParams("UPDATE occurrence SET product_id=? WHERE occurrence_id = ANY(?) OR (article_id = ? AND product_id IS NULL) " +
                                           "RETURNING occurrence_id", product.Id, occurrences.Select(o => o.Id).ToArray(), article.Id);

            var occurrenceIds = new List<int>();

            while (!result.EOF)
            {
                occurrenceIds.Add(result.FieldGetIntByName("occurrence_id"));
                result.Skip(1);
            }

            return result.Success
                       ? ResultContainer.Success(occurrenceIds)
                       : ResultContainer.Failure();
        }
    }

    public class AssignToSpecificOccurrences : AssignProductImplementation
    {
        private readonly ISqlExecuterWithParams sqlExecutor;
        private readonly IList<Occurrence> occurrences;

        public AssignToSpecificOccurrences(ISqlExecuterWithParams sqlExecutor, IList<Occurrence> occurrences)
        {
            this.sqlExecutor = sqlExecutor;
            this.occurrences = occurrences;
        }

        /// <summary>
        /// Updates exactly the listed occurrences, regardless of their article or current product.
        /// An empty list updates no rows and, if the query succeeds, returns success with no ids.
        /// </summary>
        public override IAssignProductResult Assign(IProduct product)
        {

            var result = sqlExecutor.ExecuteQueryParams("UPDATE occurrence SET product_id=? WHERE occurrence_id = ANY(?) " +
                        "RETURNING occurrence_id", product.Id, occurrences.Select(o => o.Id).ToArray());

            var occurrenceIds = new List<int>();

            while (!result.EOF)
            {
                occurrenceIds.Add(result.FieldGetIntByName("occurrence_id"));
                result.Skip(1);
            }

            return result.Success
                       ? ResultContainer.Success(occurrenceIds)
                       : ResultContainer.Failure();
        }
    }
}
