/*
 * Lists notification kinds; None is zero, the default value of this enum.
 */
namespace EndpointClientTray
{
    public enum ApplicationNotificationType
    {
        None = 0,
        AutoLogin,
        Login,
        Connected,
        Printing,
        GatewayOffline
    }
}
