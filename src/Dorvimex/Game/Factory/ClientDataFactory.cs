/*
 * Client-side data factory that inherits all behaviour from DataFactoryBase unchanged.
 */
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Factory
{
    public class ClientDataFactory : DataFactoryBase
    {
    }


}
