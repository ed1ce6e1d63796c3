// Plays the desktop client's part: creates KSoGiate as COM would, signs in and runs one SQL.
// Usage: mono Example.exe <host> <port> <user> <password> <sql> [values...]
using System;
using System.Linq;

static class Program
{
    static int Main(string[] args)
    {
        var server = new KSoGiateBD.KSoGiate();
        server.Set_Appserver(args[0], args[1]);
        try
        {
            if (server.ProgramLogin(new object[] { args[2], args[3] }, out _, out string error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            int result = server.EjecutarSQL(args.Skip(4).ToArray<object>(), out object rows, out error);
            if (result < 0)
            {
                Console.WriteLine(error);
                return 1;
            }
            foreach (object[] row in (object[])rows)
                Console.WriteLine(string.Join("\t", row));
            return 0;
        }
        finally
        {
            server.Dispose();
        }
    }
}
