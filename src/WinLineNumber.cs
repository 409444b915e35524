/// <summary>
/// Number of reward lines; the value is the line count itself (the bet is divided by it).
/// </summary>
public enum WinLineNumber
{
    Line25 = 25
}
