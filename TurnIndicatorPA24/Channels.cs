using System.Net;
using System.Net.Sockets;
using System.Text;
using Utility;

// Sends the autopilot mode commands to the simulator interface, each as one UDP datagram.
internal static class ControlChannel
{
    /// <summary>
    /// These initializers take the settings as they stand when the class is first used.
    /// InstrumentForm reassigns all three fields after parsing the command line.
    /// </summary>
    public static IPAddress address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
    public static int port = InstrumentSettings.interfacePortNumber;
    public static IPEndPoint endPoint = new IPEndPoint(address, port);

    public static void Send(string text)
    {
        CommandChannel.Send(text, endPoint);
    }
}

// Sends the turn knob commands to the simulator interface, each as one UDP datagram.
internal static class CommandChannel
{
    public static IPAddress address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
    /// <summary>
    /// Knob commands go two ports above the control port; for example, 5000 gives 5002.
    /// </summary>
    public static int port = InstrumentSettings.interfacePortNumber + 2;
    public static IPEndPoint endPoint = new IPEndPoint(address, port);

    public static void Send(string text)
    {
        Send(text, endPoint);
    }

    /// <summary>
    /// A new UdpClient is opened and disposed for every message. Encoding.ASCII turns any non-ASCII
    /// character into '?'.
    /// </summary>
    internal static void Send(string text, IPEndPoint endPoint)
    {
        byte[] datagram = Encoding.ASCII.GetBytes(text);
        using (UdpClient client = new UdpClient())
        {
            client.Send(datagram, datagram.Length, endPoint);
        }
    }
}
