/*
 * Names four ways to order values: as text, integer, decimal or percentage.
 */
namespace Beldemex.Library.Controls
{
    public enum SortType
    {
        SortAsString,
        SortAsInt,
        SortAsDecimal,
        SortAsPercentage
    }
}
