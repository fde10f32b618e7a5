using XSharp;
using VO;

/// <summary>
/// The field spec of a price (the VO field spec "price"): a number of twelve digits with two
/// decimals, used by the price and cost fields of the purchase and maintenance dialogs.
/// </summary>
public class priceFieldSpec : FieldSpec
{
	public priceFieldSpec() : base(new HyperLabel(new __Symbol("PRICE"), "Price", "", ""), "N", 12, 2)
	{
	}
}
