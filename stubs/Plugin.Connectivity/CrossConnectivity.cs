// Stands in for Plugin.Connectivity's CrossConnectivity: asks this machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();

        sealed class MachineConnectivity : IConnectivity
        {
            /// <summary>Connected when a network interface other than loopback is up.</summary>
            public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces()
                .Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }
    }
}
