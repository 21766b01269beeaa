/*
 * Generic delegate that takes a T and a string array, returns an int, and hands back a second
 * string array through an out parameter.
 */
namespace Dorvimex.Core.Libraries.ExpressionCalculator
{
	public delegate int CSVOperator<T>(T character, string[] input, out string[] output);
}
