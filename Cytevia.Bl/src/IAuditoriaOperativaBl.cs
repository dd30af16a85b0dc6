/*
 * Contract for loading and saving a user's operational-audit simulation state, finding their team
 * and filling internal-control tables.
 */
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IAuditoriaOperativaBl
    {
        DatosSimulacionDto SelectDataSimulation(DatosUserDto data, bool primerInicio);
        void UpdateDataSimulation(DatosUserDto data);
        DatosUserDto SelectTeam(DatosUserDto data);
        AuditoriaOperativaDto GetControlInternoTablas(AuditoriaOperativaDto simulationData, DatosUserDto dataUser);
    }
}
