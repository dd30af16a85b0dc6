using System.Collections.Generic;
using Cytevia.Dal;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    /// <summary>
    /// Business rules for the cost simulator: student state and the simulator's play dates. The
    /// student state and the group's students are handled as in ProgramacionBl.
    /// </summary>
    public class SimuladorCostosBl : ISimuladorCostosBl
    {
        private readonly ProgramacionBl _programacionBl = new ProgramacionBl();
        private readonly SimuladorCostosDal _simuladorCostosDal = new SimuladorCostosDal();

        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            return _programacionBl.SelectDatosSimulacion(data, primerInicio);
        }

        public void ActualizarSimulacion(DatosUserDto data)
        {
            _programacionBl.ActualizarSimulacion(data);
        }

        public void UpdJugadas(CondicionesInicialesDto input)
        {
            _simuladorCostosDal.UpdJugadas(input);
        }

        public void InsertFechasJugadas(CondicionesInicialesDto input)
        {
            _simuladorCostosDal.InsertCondicionesIniciales(input);
        }

        public List<CondicionesInicialesDto> SelectJugadas(int SimuladorId)
        {
            return _simuladorCostosDal.SelectJugadas(SimuladorId);
        }

        public List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo)
        {
            return _programacionBl.SelectGrupoEstudiantes(idSimulador, idGrupo);
        }

        /// <summary>
        /// Reads the stored state into the cost simulator DTO; nothing changes, so nothing is
        /// saved.
        /// </summary>
        public SimuladorCostosDto CreateDataSimulation(DatosUserDto data)
        {
            return Util.GetJsonSimuladorCostos(data.DatosVarsJson);
        }
    }
}
