/*
 * Declares another exception derived from DorvimexExceptionBase that adds no members. Each
 * constructor hands its arguments directly to the base class.
 */
namespace Dorvimex.Core.Exceptions {
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public class DorvimexDataConvertException : DorvimexExceptionBase {
        public DorvimexDataConvertException() : base() {

        }
        public DorvimexDataConvertException(string message)
            : base(message) {

        }
        public DorvimexDataConvertException(string message, System.Exception innerException)
            : base(message, innerException) {

        }
        /// <summary>
        /// Deserialization rebuilds the exception through this constructor. Because no fields are
        /// added, the base restores all of its state.
        /// </summary>
        protected DorvimexDataConvertException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
    }
}
