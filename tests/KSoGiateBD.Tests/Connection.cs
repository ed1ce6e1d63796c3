using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using KSoGiateBD;

/// <summary>
/// The application server stand-in hosted on a free loopback port, and a KSoGiate client
/// connected to it as a COM client would connect.
/// </summary>
sealed class Connection : IDisposable
{
    public readonly int Port;
    public ServiceHost Host;
    public readonly KSoGiate Client = new KSoGiate();

    public Connection(bool signIn = true)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Host = AppServer.AppService.Open(Port);
        Client.Set_Appserver("127.0.0.1", Port.ToString());
        if (signIn)
            Client.ProgramLogin(new object[] { "ana", "secreta" }, out _, out _);
    }

    /// <summary>Drops every connection: the host is closed and opened again on the same port.</summary>
    public void Restart()
    {
        Host.Close(TimeSpan.FromSeconds(1));
        Host = AppServer.AppService.Open(Port);
    }

    /// <summary>The client's TCP connections to the server that it has not closed.</summary>
    public int ClientSockets()
    {
        return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections().Count(c => c.RemoteEndPoint.Port == Port
            && (c.State == TcpState.Established || c.State == TcpState.CloseWait));
    }

    public object[] Sql(params object[] input)
    {
        Client.EjecutarSQL(input, out object rows, out _);
        return (object[])rows;
    }

    public void Dispose()
    {
        Client.Dispose();
        Host.Abort();
    }
}
