/*
 * Declares a cost simulator's operations: loading and updating simulation data, inserting,
 * updating and listing play conditions by simulator, listing a group's students and creating
 * simulation data from the user's data.
 */
using System.Collections.Generic;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface ISimuladorCostosBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

		void ActualizarSimulacion(DatosUserDto data);

        void UpdJugadas(CondicionesInicialesDto input);
        
        void InsertFechasJugadas(CondicionesInicialesDto input);
      
        List<CondicionesInicialesDto> SelectJugadas(int SimuladorId);

        List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo);

        SimuladorCostosDto CreateDataSimulation(DatosUserDto data);
    }
}
