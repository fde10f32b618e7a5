/*
 * Defines a product assignment operation that reports whether it succeeded and which occurrence
 * ids it affected.
 */
using System.Collections.Generic;
using Domain;

namespace Desktop.Common.Dialogs.Product
{
	public interface IAssignProduct
	{
		IAssignProductResult Assign(IProduct product);
	}

	public interface IAssignProductResult
	{
		bool IsSuccessfull { get; }
		IEnumerable<int> AffectedOccurrenceIds { get; }
	}
}
