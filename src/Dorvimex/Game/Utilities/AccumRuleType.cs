namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// AccumulateRule: 
    /// FirstOnly is don't count the gain item into xopAquiredCount, and only allow a once only operation. <br/>
    /// Accumulate is count the gain item into xopAquiredCount, and allow to do the operation sereval times.
    /// </summary>
    public enum AccumRuleType
    {
        /// <summary>
        /// Accumulate is 0, so an unset rule accumulates.
        /// </summary>
        Accumulate,
        FirstOnly
    }
}
