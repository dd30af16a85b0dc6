/*
 * Describes one variable record. Util.GetDataJson reads these records from a JSON array and
 * SetDataToJson writes them back. With no attributes shown, each property name is its JSON key, so
 * renaming a property changes the stored format and leaves older data unread for that member.
 * Besides the general fields, groups of members serve the MDI and APH matrices marked in the
 * comments.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class VarsDataJsonDto
    {
        public int IdVar { get; set; }

        public List<int> UltimoPaso { get; set; }

        public string NomVar { get; set; }

        public string Factor { get; set; }

        public string Descript { get; set; }

        public string Dofa { get; set; }

        public string Magnitud { get; set; }

        public string Ranking { get; set; }

        public string Alumno { get; set; }

        public string Grupo { get; set; }

        //Matriz MDI

        public int Simulador { get; set; }

        public string Check { get; set; }

        /// <summary>
        /// ValorDependencia pairs with the Dependencia list, and ValorInfludencia with
        /// Influendencia. These names are the JSON keys and must keep this spelling to read stored
        /// data.
        /// </summary>
        public MatrizDeImpactos ValorDependencia { get; set; }

        public List<MatrizDeImpactos> Dependencia { get; set; }

        public MatrizDeImpactos ValorInfludencia { get; set; }

        public List<MatrizDeImpactos> Influendencia { get; set; }

        public string TotalDep { get; set; }

        public string TotalInflu { get; set; }

        public string Indicador { get; set; }

        //Matriz APH
        public int IdentDiagonal { get; set; }

        public List<MatrizHipotesis> HipotDepBaja { get; set; }

        public int TotHipDepBaja { get; set; }

        public List<MatrizHipotesis> HipotDepAlta_1 { get; set; }

        public List<MatrizHipotesis> HipotDepAlta_2 { get; set; }

        public List<MatrizHipotesis> HipotDepAlta_3 { get; set; }

        public int TotHipDepAlta { get; set; }

        public int IdVarDepende { get; set; }

        public bool VarPoder { get; set; }

        public EscenariosMeta EscenarioMeta { get; set; }
    }
}
