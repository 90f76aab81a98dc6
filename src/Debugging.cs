namespace PrilaLio
{
    /// <summary>
    /// Held by ExtractData; its messages go to System.Diagnostics.Debug.
    /// </summary>
    class Debugging
    {
    }
}
