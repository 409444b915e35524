/// <summary>
/// Adjusts the machine's SlotsList_Result after the spin result is drawn.
/// </summary>
public interface ISetResult
{
    void SetResult();
}
