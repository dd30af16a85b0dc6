/*
 * Reads and updates economic variables through stored procedures; each variable is a name with
 * five period values. Every call opens its own SimuladoresEntities context and disposes it before
 * returning, so callers get plain DTOs and no tracked entities. Sp_VarEconomica_Select serves both
 * reads: an id returns one row, null returns all rows.
 */
namespace Cytevia.Dal
{
    using Cytevia.Dto;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.Entity;
    public class EvaluacionFinancieraDal
    {
        public bool UpdateVariableEconomica(VariableEconomicaDto model)
        {
            using (var context = new SimuladoresEntities())
            {
                // Arguments are positional and must follow the procedure's order: the id, the five
                // periods, then the modification time and user.
                context.Sp_VarEconomica_Update
                        (
                            model.Id,
                            model.Periodo1,
                            model.Periodo2,
                            model.Periodo3,
                            model.Periodo4,
                            model.Periodo5,
                            model.ModificadoEn,
                            model.ModificadoPor
                        );
                // Returns true whenever the procedure call does not throw. The procedure's result
                // is not read.
                return true;
            }
        }

        public VariableEconomicaDto SelectVariableEconomicaById(int id)
        {
            using (var context = new SimuladoresEntities())
            {
                // FirstOrDefault gives null when no row has this id.
                var lista = context.Sp_VarEconomica_Select(id).Select(row => new VariableEconomicaDto
                {
                    Id = row.Id,
                    Nombre = row.Nombre,
                    Periodo1 = row.Periodo1,
                    Periodo2 = row.Periodo2,
                    Periodo3 = row.Periodo3,
                    Periodo4 = row.Periodo4,
                    Periodo5 = row.Periodo5,
                    ModificadoPor = row.ModificadoPor,
                    ModificadoEn = row.ModificadoEn
                }).FirstOrDefault();

                return lista;
            }
        }

        public List<VariableEconomicaDto> SelectVariableEconomica()
        {
            using (var context = new SimuladoresEntities())
            {
                // Null asks the procedure for every row. This list leaves ModificadoPor unset,
                // unlike the single-row read above.
                var lista = context.Sp_VarEconomica_Select(null).Select(row => new VariableEconomicaDto
                    {
                        Id = row.Id, 
                        Nombre = row.Nombre, 
                        Periodo1 = row.Periodo1,
                        Periodo2 = row.Periodo2,
                        Periodo3 = row.Periodo3,
                        Periodo4 = row.Periodo4,
                        Periodo5 = row.Periodo5,
                        ModificadoEn = row.ModificadoEn
                    }).ToList();

                return lista;
            }
        }
    }
}
