// Stand-in for the real application server behind IKSoGiateWCF. Its data is one SQLite database
// in memory, shared by all sessions while the process lives; a provider is a table of it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KactusDiscovery;
using KSoGiateBD.ServiceReference;
using Mono.Data.Sqlite;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppService : IKSoGiateWCF
    {
        static readonly SqliteConnection db = OpenDatabase();
        string user;
        string company;

        public static ServiceHost Open(int port)
        {
            var host = new ServiceHost(typeof(AppService), new Uri("net.tcp://127.0.0.1:" + port + "/"));
            KnownTypesBehavior.Apply(host.AddServiceEndpoint(typeof(IKSoGiateWCF), new NetTcpBinding(SecurityMode.None), "").Contract);
            host.Open();
            return host;
        }

        static SqliteConnection OpenDatabase()
        {
            var connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            using (var command = new SqliteCommand("CREATE TABLE SALIDAS(USUARIO, PROGRAMA, FECHA); CREATE TABLE PROGRAMAS(CODIGO, RUTA); CREATE TABLE RMT(EMPRESA, USUARIO, DATOS)", connection))
                command.ExecuteNonQuery();
            return connection;
        }

        /// <summary>Runs sql with values bound in order to its ? placeholders; returns at most max rows read (all when max is -1).</summary>
        static List<object[]> Query(string sql, IEnumerable<object> values, int max, out int changed)
        {
            lock (db)
                using (var command = new SqliteCommand(sql, db))
                {
                    foreach (var value in values ?? new object[0])
                        command.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
                    var rows = new List<object[]>();
                    using (var reader = command.ExecuteReader())
                    {
                        while ((max < 0 || rows.Count < max) && reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row.Select(value => value is DBNull ? null : value).ToArray());
                        }
                        changed = reader.RecordsAffected;
                    }
                    return rows;
                }
        }

        static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        static string FirstColumn(string provider)
        {
            return Quote((string)Query("PRAGMA table_info(" + Quote(provider) + ")", null, 1, out _)[0][1]);
        }

        void SignedIn()
        {
            if (user == null)
                throw new FaultException("Not signed in");
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string name = Convert.ToString(pDataIN.ElementAtOrDefault(0)), password = Convert.ToString(pDataIN.ElementAtOrDefault(1));
            pDataOUT = null;
            pStError = null;
            if (name == "" || password == "")
            {
                pStError = "User and password are required";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user };
            return 0;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            SignedIn();
            pDataOUT = null;
            pStError = null;
            try
            {
                var rows = Query((string)pDataIN[0], pDataIN.Skip(1), -1, out int changed);
                pDataOUT = rows.ToArray<object>();
                return rows.Count > 0 ? rows.Count : changed;
            }
            catch (SqliteException ex)
            {
                pStError = ex.Message;
                return -1;
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            SignedIn();
            var rows = Query(string.IsNullOrEmpty(CommandText) ? "SELECT * FROM " + Quote(ProviderName) : CommandText, Params, Count, out _);
            RecsOut = rows.Count;
            return rows.ToArray<object>();
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            SignedIn();
            var errors = new List<object>();
            foreach (object[] row in (object[])Delta)
            {
                if (MaxErrors >= 0 && errors.Count > MaxErrors)
                    break;
                try
                {
                    Query("INSERT INTO " + Quote(ProviderName) + " VALUES (" + string.Join(",", row.Select(value => "?")) + ")", row, 0, out _);
                }
                catch (SqliteException ex)
                {
                    errors.Add(ex.Message);
                }
            }
            ErrorCount = errors.Count;
            return errors.Count == 0 ? null : errors.ToArray();
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            SignedIn();
            Query(CommandText, Params as object[], 0, out _);
        }

        public object AS_GetProviderNames()
        {
            SignedIn();
            return string.Join(",", Query("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name", null, -1, out _).Select(row => row[0]));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            SignedIn();
            return Query("PRAGMA table_info(" + Quote(ProviderName) + ")", null, -1, out _).Select(row => row[1]).ToArray();
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            SignedIn();
            return Query("SELECT * FROM " + Quote(ProviderName) + " WHERE " + FirstColumn(ProviderName) + " = ?", new[] { Row }, 1, out _).FirstOrDefault();
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            SignedIn();
            string placeholders = string.Join(",", Data.Select(value => "?"));
            return Query("SELECT * FROM " + Quote(ProviderName) + " WHERE " + FirstColumn(ProviderName) + " IN (" + placeholders + ")", Data, -1, out _).ToArray<object>();
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            SignedIn();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            SignedIn();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            SignedIn();
            Query("INSERT INTO SALIDAS VALUES (?, ?, ?)", new object[] { user, pStCodProg, DateTime.Now }, 0, out _);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            SignedIn();
            pDataOUT = pArrPrograma.Select(code => Query("SELECT RUTA FROM PROGRAMAS WHERE CODIGO = ?", new[] { code }, 1, out _))
                .Select(rows => rows.Count == 0 ? "" : rows[0][0] + " " + pStParams).ToArray<object>();
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            SignedIn();
            company = Convert.ToString(pDataIN[0]);
        }

        public int GenerarRMT(object[] pDataIN)
        {
            SignedIn();
            return Convert.ToInt32(Query("INSERT INTO RMT VALUES (?, ?, ?); SELECT last_insert_rowid()", new object[] { company, user, string.Join(",", pDataIN) }, 1, out _)[0][0]);
        }
    }
}
