/*
 * Declares the COM-visible interface, with a fixed GUID, that KSoGiate implements alongside
 * IAppServer. Array-valued arguments are typed as Object so COM variants can be passed in;
 * KSoGiate casts them to object[] before forwarding them to the WCF service.
 */
using System;
using System.Runtime.InteropServices;
namespace KSoGiateBD
{
    [ComVisible(true), System.Runtime.InteropServices.Guid("6AE101D0-2B15-4FE6-BCA9-2E18F94B589C")]
    public interface IKSoGiate
    {
        void Set_Appserver(String host, String port);
        int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);
        int Generic(Object pDataIN, out Object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);
    }
}
