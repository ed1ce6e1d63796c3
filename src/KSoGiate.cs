/*
 * Exposes a WCF service to COM clients. Each public method casts its COM arguments into the shapes
 * the service contract expects, calls the shared channel in com, and turns failures into
 * COMException. Set_Appserver must run first to create the channel, and ProgramLogin should follow
 * it, because its input is kept in g_data_in. On CommunicationException, and in some methods on
 * TimeoutException, the method calls InicializaServer, which rebuilds the channel from the stored
 * host and port and replays the stored login, then repeats the call once. Dispose closes or aborts
 * the channel.
 */
namespace KSoGiateBD
{
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using Midas;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;

    /// <summary>
    /// AutoDual with a fixed Guid and ProgId lets COM clients create the class by name and bind
    /// early or late; the AS_ methods implement IAppServer from the Midas namespace.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("00CD8B59-22B8-4234-90CC-5D4451CAEBFD"), ComVisible(true), ProgId("KSoGiateBD.KSoGiate")]
    public class KSoGiate : IKSoGiate, IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the WCF service, null until Set_Appserver runs. Every method dereferences it
        /// inside its try, so calling one first raises a NullReferenceException that the general
        /// catch wraps into a COMException.
        /// </summary>
        ServiceReference.IKSoGiateWCF com;
        /// <summary>
        /// Login input saved by ProgramLogin and replayed by InicializaServer after a reconnect.
        /// </summary>
        Object g_data_in;
        /// <summary>
        /// This field and g_Txterror receive the outputs of the replayed login; g_Txterror becomes
        /// the COMException message when that login returns 1.
        /// </summary>
        Object g_data_out;
        String g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused by InicializaServer to rebuild
        /// the channel.
        /// </summary>
        String g_host;
        String g_port;
        /// <summary>
        /// Spanish notice about session inactivity, appended after the exception type name wherever
        /// a connection failure or timeout is raised instead of retried.
        /// </summary>
        String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// A null result from the service is returned as DBNull.Value, which COM interop marshals
        /// as a Null variant rather than an empty one.
        /// </summary>
        public Object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Object Result;
            try
            {
                Result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (Result == null)
                    return DBNull.Value;
                else
                    return Result;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so it must be caught first;
                // a fault is an error the service reported, raised with its message alone and
                // never retried.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Connection failure: rebuild the channel, replay the login, then repeat the call
                // once. An exception from this retry leaves the method unwrapped, since sibling
                // catch clauses do not handle exceptions thrown inside a catch block.
                InicializaServer();
                Result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (Result == null)
                    return DBNull.Value;
                else
                    return Result;
            }
            catch (TimeoutException ex)
            {
                // Timeouts get the same single reconnect-and-retry here, unlike AS_DataRequest,
                // AS_GetProviderNames, AS_GetParams and AS_RowRequest.
                InicializaServer();
                Result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (Result == null)
                    return DBNull.Value;
                else
                    return Result;
            }
            catch (Exception ex)
            {
                // Any other failure is raised with its type name followed directly by its message,
                // with no separator between them.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        public Object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service receives an empty string rather than null when the caller passes no
            // command text.
            if (CommandText == null)
                CommandText = "";

            // A Null variant becomes an empty string, which the next step wraps, so DBNull is sent
            // as [""].
            if (Params is System.DBNull)
                Params = "";

            // The contract takes object[]: an array is passed as is, and any scalar is wrapped in
            // a one-element array, so Params = 5 is sent as [5].
            object[] _Params;
            if (Params is System.Object[])
                _Params = ((object[])Params);
            else
            {
                _Params = new object[1];
                _Params[0] = Params;
            }
            object Result;
            try
            {
                Result = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData);
                // On success the caller's Params is set to an empty string, so values the service
                // writes back into _Params are not returned to the caller.
                Params = "";
                return Result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Connection failures and timeouts both get a single reconnect-and-retry with the
                // same arguments, and Params is reset to an empty string afterwards as well.
                InicializaServer();
                Result = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData);
                Params = "";
                return Result;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                Result = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData);
                Params = "";
                return Result;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Data must be DBNull or an object[]. The cast runs before the try, so any other value
        /// raises InvalidCastException without conversion to COMException. DBNull is sent as [""].
        /// </summary>
        public Object AS_DataRequest(string ProviderName, Object Data)
        {
            object[] _Data;
            if (!(Data is System.DBNull))
                _Data = ((object[])Data);
            else
            {
                _Data = new object[1];
                _Data[0] = "";
            }
            try
            {
                return this.com.AS_DataRequest(ProviderName, _Data);

            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                // Only connection failures are retried here; a timeout is raised at once with the
                // inactivity notice.
                return this.com.AS_DataRequest(ProviderName, _Data);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }

        }
        /// <summary>
        /// Same error pattern as AS_DataRequest: one reconnect-and-retry on CommunicationException,
        /// and an immediate COMException on timeout.
        /// </summary>
        public Object AS_GetProviderNames()
        {
            try
            {
                return this.com.AS_GetProviderNames();

            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// OwnerData passes by reference in both directions. Errors are handled as in
        /// AS_DataRequest.
        /// </summary>
        public Object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Row passes through uncast. Errors are handled as in AS_DataRequest.
        /// </summary>
        public Object AS_RowRequest(string ProviderName,object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Params and OwnerData pass by reference, so the service's values flow back to the caller.
        /// This AS_ method never reconnects: a connection failure is raised with its own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// p_data_in must be an object[]; the cast is inside the try, so a wrong type ends up as a
        /// COMException.
        /// </summary>
        public int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError)
        {
            try
            {
                // Stored before the call, so even a failed login becomes the input that
                // InicializaServer replays.
                g_data_in = p_data_in;
                Object[] parray;
                int result = this.com.ProgramLogin((Object[])p_data_in, out parray, out p_txtError);
                p_data_out = parray;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Connection failures and timeouts do not throw. They return 0 with the boxed
                // integer 0 as output and the exception message as error text. When
                // InicializaServer makes this call, a 0 is not treated as failure, so the retried
                // operation then runs on the new channel.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
           
        }
        /// <summary>
        /// DBNull input is sent as [""]. Anything else must already be an object[], and this cast
        /// sits outside the try.
        /// </summary>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {
            Object[] P;
            if (pDataIN is System.DBNull)
            {
                P = new Object[1];
                P[0] = "";
            }
            else
            {
                P = (Object[])pDataIN;
            }

            try
            {
                Object[] parray;
                int result = this.com.Generic(P, out parray);
                pDataOUT = parray;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Neither connection failures nor timeouts are retried; both raise the type name
                // plus the inactivity notice.
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }

        }
        /// <summary>
        /// This method and the ones down to AsignaEmpresa never reconnect. Every failure except a
        /// fault is raised as the type name, two spaces, then a message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return this.com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public  void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// pArrPrograma must be an object[]; the service's output array is handed back to the
        /// caller as an Object.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                Object[] parray;
                this.com.BuscarPathProgramaArreglo((Object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out parray);
                pDataOUT = parray;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result directly; pDataIN must be an object[].
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return this.com.GenerarRMT((Object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public  void AsignaEmpresa(object pDataIN)
        {
            try
            {
                this.com.AsignaEmpresa((Object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Connection failures and timeouts get one reconnect-and-retry with the same pDataIN. If
        /// the replayed login returns 1, its COMException escapes instead of the retry.
        /// </summary>
        public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError)
        {
            Object[] dataOut;
            int result;
            try
            {
                result = this.com.EjecutarSQL((Object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                Object[] dataOut2;
                int result2 = this.com.EjecutarSQL((Object[])pDataIN, out dataOut2, out pStError);
                pDataOUT = dataOut2;
                return result2;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                Object[] dataOut2;
                int result2 = this.com.EjecutarSQL((Object[])pDataIN, out dataOut2, out pStError);
                pDataOUT = dataOut2;
                return result2;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// host and port are stored so InicializaServer can rebuild the channel with the same
        /// arguments.
        /// </summary>
        public void Set_Appserver(String host, String port)
        {
            this.g_host = host;
            this.g_port = port;
            // The previous channel is aborted rather than closed, so replacing a faulted channel
            // does not throw.
            if (this.com != null)
                ((IClientChannel)this.com).Abort();
            // The contract requires a session, so this new channel starts a fresh one, on which
            // InicializaServer then replays the login.
            this.com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKSoGiateWCF>(host, port).Channel;
        }
        /// <summary>
        /// Precondition: Set_Appserver and ProgramLogin must both have run, or g_host, g_port
        /// and g_data_in are still null. A login result of 1 is treated as failure and raised with
        /// the server's error text.
        /// </summary>
        private void InicializaServer()
        {
            // The channel must be rebuilt before the login is replayed, because ProgramLogin calls
            // through com.
            Set_Appserver(g_host, g_port);
            // The login outputs land in g_data_out and g_Txterror, so the caller of the retried
            // method never sees them.
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }
        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        public void Dispose()
        {
            if (com != null)
            {
                // A faulted channel is aborted because Close throws on a faulted channel; a
                // channel in any other state is closed normally.
                if (((IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

      
    }
}
