/*
 * Defines four named device states with fixed integer values zero through three.
 */
namespace DeviceSupport
{
    public enum EndpointDeviceState
    {
        STATE_DISABLED = 0,
        STATE_NOTPRESENT = 1,
        STATE_UNPLUGGED = 2,
        STATE_ACTIVE = 3
    }
}
