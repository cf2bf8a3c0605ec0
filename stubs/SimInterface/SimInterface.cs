// Stand-in for the simulator interface program (the host that fills the memory maps and takes the
// instruments' UDP commands). It is not the real program: it writes values into the maps and prints
// the commands that arrive.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

public static class SimInterface
{
    public static int Main(string[] args)
    {
        if (args.Length >= 2 && args[0] == "listen")
        {
            int port = int.Parse(args[1]);
            new Thread(() => Listen(port)).Start();
            Listen(port + 2);
            return 0;
        }
        if (args.Length >= 2 && args[0] == "set")
        {
            for (int i = 1; i < args.Length; i++)
            {
                Set(args[i]);
            }
            return 0;
        }
        Console.Error.WriteLine("usage: SimInterface set Class.Field=value ... | SimInterface listen PORT");
        return 1;
    }

    // Writes one value, "Class.Field=value", into the memory map of that class.
    public static void Set(string assignment)
    {
        int dot = assignment.IndexOf('.');
        int equals = assignment.IndexOf('=');
        Type map = typeof(MemoryMap.EnviroData).Assembly.GetType("MemoryMap." + assignment.Substring(0, dot), true);
        BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        map.GetMethod("openOrCreate", flags).Invoke(null, null);
        map.GetMethod("read", flags).Invoke(null, null);
        FieldInfo dataField = map.GetField("data", flags);
        object data = dataField.GetValue(null);
        FieldInfo field = dataField.FieldType.GetField(assignment.Substring(dot + 1, equals - dot - 1));
        field.SetValue(data, Convert.ChangeType(assignment.Substring(equals + 1), field.FieldType, CultureInfo.InvariantCulture));
        dataField.SetValue(null, data);
        map.GetMethod("write", flags).Invoke(null, null);
    }

    private static void Listen(int port)
    {
        using (UdpClient client = new UdpClient(port))
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] datagram = client.Receive(ref from);
                Console.WriteLine(port + ": " + Encoding.ASCII.GetString(datagram));
            }
        }
    }
}
