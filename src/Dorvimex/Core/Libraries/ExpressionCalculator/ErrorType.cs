/*
 * Result codes where zero is OK and every error is negative, grouped by magnitude (-1 and -2, then
 * -1001, then -2001).
 */
namespace Dorvimex.Core.Libraries.ExpressionCalculator
{
	public enum ErrorType
	{
		OK = 0,
		PARAMETER_ERROR = -1,
		INDEX_NOT_FOUND = -2,
		DIVIDE_BY_ZERO = -1001, 
		NO_OPERATION_FUNCTION = -2001
	}
}
