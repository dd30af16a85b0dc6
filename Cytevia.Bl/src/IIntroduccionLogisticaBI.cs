/*
 * Declares assigning products and cities to logistics simulation data for a user and role, and
 * checking that resource data still matches.
 */
using Cytevia.Dto.IntroduccionLogistica;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public interface IIntroduccionLogisticaBI
    {
        IntroduccionLogisticaDto AssignProductAndCities(IntroduccionLogisticaDto simulationData, DatosUserDto dataUser, int rolId);

        void CheckResourceDataStillTheSame(IntroduccionLogisticaDto simulationData, DatosUserDto dataUser);
    }
}
