/*
 * Declares a callback that maps an Article to a string key value.
 */
namespace AddIns.MergeEquipment
{
    using Domain;

    public delegate string GetDbKeyValue(Article article);
}
