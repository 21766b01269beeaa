/*
 * Contract with one method that returns an instance typed only as object, so callers must cast the
 * result.
 */
namespace Dorvimex.Core.DataStructures
{
    public interface ISegmentTree
    {
        object CreateSegmentTreeInstance();
    }
}
