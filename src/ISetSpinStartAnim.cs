/// <summary>
/// Replaces the reels' spin animation at the start of a spin.
/// </summary>
public interface ISetSpinStartAnim
{
    void SetSpinStartAnim();
}
