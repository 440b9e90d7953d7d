namespace JalsaLio.NativeServices
{
    /// <summary>
    /// The device's settings screens.
    /// </summary>
    public interface ISystemSettings
    {
        void OpenWifiSettings();
    }
}
