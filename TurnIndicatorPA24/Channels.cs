using System.Net;
using System.Net.Sockets;
using System.Text;
using Utility;

// Sends the autopilot mode commands to the simulator interface, each as one UDP datagram.
internal static class ControlChannel
{
    public static IPAddress ff = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
    public static int fe = InstrumentSettings.interfacePortNumber;
    public static IPEndPoint fg = new IPEndPoint(ff, fe);

    public static void fh(string text)
    {
        CommandChannel.Send(text, fg);
    }
}

// Sends the turn knob commands to the simulator interface, each as one UDP datagram.
internal static class CommandChannel
{
    public static IPAddress af = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
    public static int ae = InstrumentSettings.interfacePortNumber + 2;
    public static IPEndPoint ag = new IPEndPoint(af, ae);

    public static void ah(string text)
    {
        Send(text, ag);
    }

    internal static void Send(string text, IPEndPoint endPoint)
    {
        byte[] datagram = Encoding.ASCII.GetBytes(text);
        using (UdpClient client = new UdpClient())
        {
            client.Send(datagram, datagram.Length, endPoint);
        }
    }
}
