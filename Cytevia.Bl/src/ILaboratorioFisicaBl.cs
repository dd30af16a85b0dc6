/*
 * Declares loading and updating a user's physics-lab simulation data, selecting data for three lab
 * variants, and a Corrige operation that returns the third variant's type.
 */
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface ILaboratorioFisicaBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

		void ActualizarSimulacion(DatosUserDto data);

		LaboratorioFisicaIDto SeleccionaDatosFisicaI(DatosUserDto data);

        LaboratorioFisicaIIDto SeleccionaDatosFisicaII(DatosUserDto data);

        LaboratorioFisicaIIIDto SeleccionaDatosFisicaIII(DatosUserDto data);

        LaboratorioFisicaIIIDto Corrige(DatosUserDto data);
    }
}
