namespace Evsalio
{
#if REPEAT_001
    /// <summary>
    /// Disconnected is 0, so it is the default value.
    /// </summary>
    enum ConnectionState2
    {
        Disconnected , Connecting ,Connected };
#endif
    enum ToggleMode
    {
        Off, On
    };
}
