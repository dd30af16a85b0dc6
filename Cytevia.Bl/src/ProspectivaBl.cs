/*
 * Saves a student's state for the prospectiva simulator.
 */
using Cytevia.Dal;
using Cytevia.Dto;

namespace Cytevia.Bl
{
    public class ProspectivaBl : IProspectivaBl
    {
        private readonly GenericDal _genericDal = new GenericDal();

        /// <summary>
        /// Upsert: updates when the stored record already has JSON, otherwise inserts.
        /// </summary>
        public void InsertarVariables(DatosUserDto input)
        {
            if(_genericDal.ExistUser(input.SimuladorId, input.IdentAlumno, input.Grupo, false).DatosVarsJson != null)
            {
                _genericDal.UpdateUser(input);
            }
            else
            {
                _genericDal.InsertSimulacion(input);

            }
        }

        /// <summary>
        /// Only updates, so the record must already exist.
        /// </summary>
        public void ActualizarPaso(DatosUserDto input)
        {
            _genericDal.UpdateUser(input);
        }

    }
}
