/*
 * The other two exception classes here derive from this type. Each constructor forwards its
 * arguments to System.Exception.
 */
namespace Dorvimex.Core.Exceptions {
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public class DorvimexExceptionBase : Exception {
        public DorvimexExceptionBase() : base() {

        }
        public DorvimexExceptionBase(string message)
            : base(message) {

        }
        public DorvimexExceptionBase(string message, System.Exception innerException)
            : base(message, innerException) {

        }
        /// <summary>
        /// Derived classes chain their serialization constructors to this one, which passes info
        /// and context on to System.Exception.
        /// </summary>
        protected DorvimexExceptionBase(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
    }
}
