/*
 * Defines an exception type that holds no state of its own. Each of its four constructors passes
 * its arguments unchanged to DorvimexExceptionBase, so the message and inner exception behave as
 * they do on System.Exception.
 */
namespace Dorvimex.Core.Exceptions {
    using System;
    using System.Runtime.Serialization;


    /// <summary>
    /// Catching DorvimexExceptionBase also catches this.
    /// </summary>
    [Serializable()]
    public class CSVCalculatorParameterAmountException : DorvimexExceptionBase {
        public CSVCalculatorParameterAmountException() : base() {

        }
        public CSVCalculatorParameterAmountException(string message)
            : base(message) {

        }
        /// <summary>
        /// Keeps the underlying failure as InnerException, so its details stay reachable from the
        /// caught exception.
        /// </summary>
        public CSVCalculatorParameterAmountException(string message, System.Exception innerException)
            : base(message, innerException) {

        }
        protected CSVCalculatorParameterAmountException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
    }
}
