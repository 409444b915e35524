/// <summary>
/// Time-based offers and events that Time_Manager finds true for the current session.
/// </summary>
public enum TimeState
{
    IsNewDay,
    IsToday,
    IsNewLevel,
    IsSuperDay,
    IsSpecial,
    IsLimiteDay,
    IsHotWeekend,
    IsHappyHour,
    IsWelcome,
    IsChristmas
}
