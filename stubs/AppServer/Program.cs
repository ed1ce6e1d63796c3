// Stand-in for the real application server: run as `mono AppServer.exe <port>`.
using System;
using System.Threading;

namespace AppServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var host = AppService.Open(int.Parse(args[0]));
            Console.WriteLine("Application server stand-in listening on " + host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
