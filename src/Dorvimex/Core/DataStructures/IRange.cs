namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// Ranges that can pick a random element from within themselves.
    /// </summary>
    public interface IRange<T>
    {
		/// <summary>
		/// Gets a random element within the range.
		/// </summary>
		T GetRandom();
    }
}
