namespace Evsalio
{
    /// <summary>
    /// Disconnected is 0, so it is the default value.
    /// </summary>
    enum ConnectionState2
    {
        Disconnected , Connecting ,Connected, Default = Disconnected };
    enum ToggleMode
    {
        Off, On
    };
}
