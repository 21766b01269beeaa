/*
 * Holds the core library version, fixed here at 1.1.0.0.
 */
using System;


namespace Dorvimex.Core.Utilities
{
    public class CoreDefinitions
    {
        public static readonly Version DorvimexCoreVersionNumber = new Version(1, 1, 0, 0);
    }
}
