/// <summary>
/// Takes over from MachineController.AllCardStop once every card of a spin has stopped.
/// </summary>
public interface IAllCardStop
{
    void AllCardStop();
}
