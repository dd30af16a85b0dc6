/*
 * Declares inserting variables and updating the step from a user's DatosUserDto.
 */
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IProspectivaBl
    {
        void InsertarVariables(DatosUserDto input);

		void ActualizarPaso(DatosUserDto input);
    }
}
