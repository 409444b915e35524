/// <summary>
/// Replaces the machine's reel stop one second after a spin starts.
/// </summary>
public interface IStopAnima
{
    void StopAnima();
}
