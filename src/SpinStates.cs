/// <summary>
/// States of one spin, advanced by MachineController.NextState.
/// </summary>
public enum SpinStates
{
    Idle,
    OnSpin,
    OnStop,
    OnProcessing,
    OnReSpin,
    StartSpin
}
