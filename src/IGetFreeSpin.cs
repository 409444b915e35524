/// <summary>
/// Handles three or more FreeSpin symbols instead of the machine's free-spin award.
/// </summary>
public interface IGetFreeSpin
{
    void GetFreeSpin();
}
