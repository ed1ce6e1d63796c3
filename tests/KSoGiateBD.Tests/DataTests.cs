using System;
using System.Runtime.InteropServices;
using Xunit;

public class DataTests
{
    [Fact]
    public void EjecutarSQLBindsValuesAndReportsErrors()
    {
        using (var connection = new Connection())
        {
            var client = connection.Client;
            connection.Sql("CREATE TABLE CIUDADES(CODIGO, NOMBRE)");
            Assert.Equal(1, client.EjecutarSQL(new object[] { "INSERT INTO CIUDADES VALUES (?, ?)", 5, "Cali" }, out _, out _));
            Assert.Equal(1, client.EjecutarSQL(new object[] { "SELECT NOMBRE, CODIGO * 2 FROM CIUDADES" }, out object rows, out _));
            // SQLite returns integer results as 64-bit values, so 5 stored and doubled comes back
            // as 10L.
            Assert.Equal(new object[] { "Cali", 10L }, ((object[])rows)[0]);

            Assert.Equal(-1, client.EjecutarSQL(new object[] { "SELECT * FROM NINGUNA" }, out _, out string error));
            Assert.Contains("NINGUNA", error);
            // A bare string in place of an object array is expected to be refused by the client
            // with a COMException.
            Assert.Throws<COMException>(() => client.EjecutarSQL("SELECT 1", out _, out _));
        }
    }

    [Fact]
    public void AppliedUpdatesComeBackFromGetRecords()
    {
        using (var connection = new Connection())
        {
            var client = connection.Client;
            object owner = null, parameters = DBNull.Value;
            connection.Sql("CREATE TABLE CLIENTES(ID, NOMBRE)");
            // The third row has one value for a two-column table, so its INSERT fails and gives
            // the single error, while the first two rows still go in.
            var delta = new object[] { new object[] { 1, "Ana" }, new object[] { 2, "Luis" }, new object[] { 3 } };
            var errors = (object[])client.AS_ApplyUpdates("CLIENTES", delta, -1, out int errorCount, ref owner);
            Assert.Equal(1, errorCount);
            Assert.Single(errors);

            var records = (object[])client.AS_GetRecords("CLIENTES", -1, out int count, 0, null, ref parameters, ref owner);
            Assert.Equal(2, count);
            Assert.Equal(new object[] { 2L, "Luis" }, records[1]);
            Assert.Equal("", parameters);

            parameters = new object[] { 1 };
            // Count 1 caps the rows read at one; ID > 1 matches only Luis anyway.
            records = (object[])client.AS_GetRecords("CLIENTES", 1, out count, 0, "SELECT NOMBRE FROM CLIENTES WHERE ID > ?", ref parameters, ref owner);
            Assert.Equal(1, count);
            Assert.Equal(new object[] { "Luis" }, records[0]);
            Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("CLIENTES", new object[0], -1, out errorCount, ref owner));
        }
    }

    [Fact]
    public void ProviderCalls()
    {
        using (var connection = new Connection())
        {
            var client = connection.Client;
            object owner = null, parameters = new object[] { "Pasto", 2 };
            connection.Sql("CREATE TABLE SEDES(ID, CIUDAD)");
            connection.Sql("INSERT INTO SEDES VALUES (1, 'Cali'), (2, 'Neiva'), ('', 'Sin codigo')");
            // Values bind to the placeholders in order: CIUDAD becomes 'Pasto' where ID is 2.
            client.AS_Execute("SEDES", "UPDATE SEDES SET CIUDAD = ? WHERE ID = ?", ref parameters, ref owner);
            Assert.Equal(new object[] { 2L, "Pasto" }, client.AS_RowRequest("SEDES", 2, 0, ref owner));
            Assert.Contains("SEDES", ((string)client.AS_GetProviderNames()).Split(','));
            Assert.Equal(new object[] { "ID", "CIUDAD" }, client.AS_GetParams("SEDES", ref owner));
            // IN (?, ?) with 1 and 2 matches the first two rows.
            Assert.Equal(2, ((object[])client.AS_DataRequest("SEDES", new object[] { 1, 2 })).Length);
            Assert.Equal(new object[] { new object[] { "", "Sin codigo" } }, client.AS_DataRequest("SEDES", DBNull.Value));
        }
    }

    [Fact]
    public void GenericAndServerDate()
    {
        using (var connection = new Connection())
        {
            var client = connection.Client;
            Assert.Equal(2, client.Generic(new object[] { 7, "x" }, out object data));
            Assert.Equal(new object[] { 7, "x" }, data);
            Assert.Equal(1, client.Generic(DBNull.Value, out data));
            Assert.Equal(new object[] { "" }, data);
            // Server and test share one clock here; the window only allows for the time the call
            // takes.
            Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
    }

    [Fact]
    public void ProgramCallsReachTheServerTables()
    {
        using (var connection = new Connection())
        {
            var client = connection.Client;
            client.ActualizarSalidas("NOM001");
            Assert.Equal(new object[] { "ana" }, connection.Sql("SELECT USUARIO FROM SALIDAS WHERE PROGRAMA = 'NOM001'")[0]);

            connection.Sql("INSERT INTO PROGRAMAS VALUES (?, ?)", "NOM002", "C:\\Kprogram\\nomina.exe");
            client.BuscarPathProgramaArreglo(new object[] { "NOM002", "NADA" }, "/e", "A", "ana", out object paths);
            // A found path gets the parameters appended after a space; an unknown code gives an
            // empty string.
            Assert.Equal(new object[] { "C:\\Kprogram\\nomina.exe /e", "" }, paths);

            client.AsignaEmpresa(new object[] { "420" });
            int id = client.GenerarRMT(new object[] { "a", 1 });
            // GenerarRMT returns the new row's rowid, which selects back the company set just
            // before, the user and the values joined by commas.
            Assert.Equal(new object[] { "420", "ana", "a,1" }, connection.Sql("SELECT * FROM RMT WHERE rowid = ?", id)[0]);
        }
    }
}
