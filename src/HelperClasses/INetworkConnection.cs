/*
 * Abstracts a check of whether the device currently has a network connection.
 */
namespace MistaksInHaramin.HelperClasses
{
    public interface INetworkConnection
    {
        bool IsConnected { get; }
    }
}
