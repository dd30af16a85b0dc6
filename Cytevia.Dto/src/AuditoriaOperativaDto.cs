/*
 * Holds an operational audit as a mutable object graph: resource data (team names, dropdown
 * options and questions nested three lists deep), a string-keyed dictionary of tables built from
 * rows of items, a generic grade, and a grading part with plays and a string-to-string map.
 * TablesDto, rows, items and PdfFormats start empty; every other reference starts null.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class AuditoriaOperativaDto
    {
        public ResourceDataDto ResourceData { get; set; }

        public CalificacionGenericDto CalificacionGenericDto;

        public Dictionary<string, TableDto> TablesDto = new Dictionary<string, TableDto>();

        public CalificationDto calificationDto;

        public class TableDto
        {
            /// <summary>
            /// Stored apart from rows, so it can differ from rows.Count.
            /// </summary>
            public int rowsCreatedAmount;
            public List<RowFormat> rows = new List<RowFormat>();

            public class RowFormat
            {
                public List<ItemFormat> items = new List<ItemFormat>();
            }

            public class ItemFormat
            {
                public int dropdownValue;
                public string value;
            }
        }

        public class ResourceDataDto
        {
            public List<string> Team { get; set; }
            public List<string> RandomOptionsDropdown { get; set; }
            public List<List<List<QuestionDto>>> ControlInternoPorAreasPreguntas;

            public class QuestionDto
            {
                public string question;
                public string answer;
            }
        }

        public class CalificationDto
        {
            public Dictionary<string, PlaysDto> Plays { get; set; }
            public Dictionary<string, string> PdfFormats = new Dictionary<string, string>();
        }
    }
}
