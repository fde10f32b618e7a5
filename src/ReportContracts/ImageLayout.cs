/*
 * Image arrangements; Default is zero. Other names are stored as kebab-case, so TwoColumnsAllSmall
 * becomes two-columns-all-small.
 */
namespace Reports.Contracts
{
    public enum ImageLayout 
    { 
        Default = 0,
        OneColumnAllLarge, 
        TwoColumnsAllSmall,
        OneColumnFirstLargeRestSmall, 
        TwoColumnsFirstLargeRestSmall, 
        ThreeColumnsFirstLargeRestSmall,
        TwoColumnsLeftLargeRestSmall, 
        TwoColumnsRightLargeRestSmall, 
        ThreeColumnsLeftLargeRestSmall, 
        ThreeColumnsRightLargeRestSmall
    }
}
