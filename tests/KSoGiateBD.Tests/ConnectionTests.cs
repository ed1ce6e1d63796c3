using System.Runtime.InteropServices;
using Xunit;

public class ConnectionTests
{
    [Fact]
    public void SignsInAndIsRefusedWithoutPassword()
    {
        using (var connection = new Connection(signIn: false))
        {
            Assert.Equal(0, connection.Client.ProgramLogin(new object[] { "ana", "secreta" }, out object data, out _));
            Assert.Equal(new object[] { "ana" }, data);
            // Points the client at the same server again before a second sign-in; the socket count
            // below checks that this leaves no extra connection open.
            connection.Client.Set_Appserver("127.0.0.1", connection.Port.ToString());
            Assert.Equal(0, connection.Client.ProgramLogin(new object[] { "ana", "secreta" }, out _, out _));
            // Only one established or closing connection to the port may remain, so the first
            // channel was not left open beside a new one.
            Assert.Equal(1, connection.ClientSockets());
            Assert.Equal(1, connection.Client.ProgramLogin(new object[] { "ana", "" }, out _, out string error));
            Assert.False(string.IsNullOrEmpty(error));
        }
    }

    [Fact]
    public void ServerFaultBeforeSignInIsACOMException()
    {
        using (var connection = new Connection(signIn: false))
            Assert.Contains("Not signed in", Assert.Throws<COMException>(() => connection.Client.BuscarFechaServidor()).Message);
    }

    [Fact]
    public void DroppedConnectionSignsInAgainForDataCallsOnly()
    {
        using (var connection = new Connection())
        {
            connection.Sql("CREATE TABLE RECONEXION(A)");
            // Closing the host ends the client's session; AS_GetRecords and EjecutarSQL below are
            // each expected to sign in again and succeed.
            connection.Restart();
            object parameters = System.DBNull.Value, owner = null;
            connection.Client.AS_GetRecords("RECONEXION", -1, out int count, 0, "", ref parameters, ref owner);
            Assert.Equal(0, count);

            connection.Restart();
            Assert.Equal(1, connection.Client.EjecutarSQL(new object[] { "INSERT INTO RECONEXION VALUES (1)" }, out _, out _));

            connection.Restart();
            // Generic is expected not to reconnect, so after this restart the client should raise
            // its inactivity message instead.
            var error = Assert.Throws<COMException>(() => connection.Client.Generic(new object[] { 1 }, out _));
            Assert.Contains("El tiempo de inactividad ha sido superado", error.Message);
        }
    }

    [Fact]
    public void DisposeReleasesTheChannel()
    {
        using (var connection = new Connection())
        {
            // After an early Dispose, any later call is expected to throw rather than open a new
            // channel.
            connection.Client.Dispose();
            Assert.Throws<COMException>(() => connection.Client.BuscarFechaServidor());
        }
    }
}
