/*
 * Lists the three ways a connection can be made: serial, wired Ethernet or Wi-Fi.
 */
namespace Jalrobex
{
    public enum ConnectionMethods
    {
        Serial,
        WiredEthernet,
        WiFi
    }
}
