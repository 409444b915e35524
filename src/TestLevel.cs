/// <summary>
/// Size of the payback test; the value is the number of spins SpinTest simulates.
/// </summary>
public enum TestLevel
{
    Level2 = 1000
}
