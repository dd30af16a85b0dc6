/*
 * Reads a value and text list from Sp_Lista_Factor for an id and a type id. Each row is copied
 * into a ListaDto in the order the procedure returns it.
 */
namespace Cytevia.Dal
{
    using Cytevia.Dto;
    using System.Collections.Generic;
    using System.Linq;
    public class DiagnosticoEmpresarialDal
    {
        public List<ListaDto> GetListas(int id, int idTipo)
        {
            using (var context = new SimuladoresEntities())
            {
                // ToList runs the procedure while the context is still open. An empty result gives
                // an empty list, not null.
                List<Sp_Lista_Factor_Result> lista = context.Sp_Lista_Factor(id, idTipo).ToList();
                var listaR = new List<ListaDto>();

                foreach (var item in lista)
                {
                    listaR.Add(new ListaDto
                    {
                        Valor = item.Valor,
                        Texto = item.Texto
                    });
                }
                return listaR;
            }
        }
    }
}
