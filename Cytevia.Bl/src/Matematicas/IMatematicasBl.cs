/*
 * Declares loading and updating a user's mathematics simulation data.
 */
using Cytevia.Dto;

namespace Cytevia.Bl.Matematicas
{
    public interface IMatematicasBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data);

        void ActualizarSimulacion(DatosUserDto data);
    }
}
