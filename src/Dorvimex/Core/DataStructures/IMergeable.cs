/*
 * Generic contract whose single void method, Merge, accepts a value of type T.
 */
namespace Dorvimex.Core.DataStructures
{
    public interface IMergeable<T>
    {
        void Merge(T data);
    }
}
