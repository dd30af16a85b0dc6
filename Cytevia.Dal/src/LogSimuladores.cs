/*
 * Error log row tied to a required simulator id and Simulador navigation. It stores the user and
 * group, the exception message, stack trace and inner exception as text, plus a JSON payload,
 * error text and an optional date.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class LogSimuladores
    {
        public int LogSim_Id_Pk { get; set; }
        public string LogSim_User { get; set; }
        public string LogSim_UserGroup { get; set; }
        public int LogSim_IdSimulador_Fk { get; set; }
        public string LogSim_Ex_Message { get; set; }
        public string LogSim_Ex_StackTrace { get; set; }
        public string LogSim_Ex_Inner { get; set; }
        public Nullable<System.DateTime> LogSim_Date { get; set; }
        public string LogSim_Json { get; set; }
        public string LogSim_Error { get; set; }
    
        public virtual Simulador Simulador { get; set; }
    }
}
