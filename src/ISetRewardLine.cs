/// <summary>
/// Replaces the built-in reward-line table; SetRewardLines hands it the line count.
/// </summary>
public interface ISetRewardLine
{
    void SetRewardLine(int line);
}
