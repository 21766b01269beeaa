/// <summary>
/// Holds string constants for five achievement identifiers and one event identifier, so callers can
/// refer to them by name.
/// </summary>
public static class GoogleConstObj
{
    public const string achievement_11 = "ACHIEVEMENT_11_ID";
    public const string achievement_12 = "ACHIEVEMENT_12_ID";
    public const string achievement_13 = "ACHIEVEMENT_13_ID";
    public const string achievement_14 = "ACHIEVEMENT_14_ID";
    public const string achievement_15 = "ACHIEVEMENT_15_ID";

    public const string event_event1 = "EVENT_1_ID";
}
