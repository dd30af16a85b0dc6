/*
 * Data for the logistics introduction: a main product, cities, resource catalogues and editable
 * tables. Tables maps a string key to a TableDto, whose rows hold items that pair a dropdown value
 * with text.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.IntroduccionLogistica
{
    public class IntroduccionLogisticaDto
    {
       
       
        public ProductDto MainProduct { get; set; }
        public List<CityDto> Cities { get; set; }
        /// <summary>
        /// Initialised on construction, as is its dictionary, so a new object can be indexed at
        /// once without null checks.
        /// </summary>
        public Tables tables = new Tables();
        public ResourceData ResourceData { get; set; }

    }
    public class Tables
    {
       public Dictionary<string, TableDto> TablesDto = new Dictionary<string, TableDto>();

        public class TableDto
        {
            /// <summary>
            /// Kept apart from rows.Count; nothing here updates it when rows change.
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
    }

    public class ResourceData
    {
        
        public  bool ProductHasBeenAsigned;
        public List<ProductDto> Products { get; set; }
        public List<CityDto> Cities { get; set; }
        /// <summary>
        /// Read with two string keys in turn; with the indexer, a missing key at either level
        /// throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> DistanceBetweenCities { get; set; }
        public Dictionary<string, Dictionary<string, string>> CitiesThatCantBeTogether { get; set; }
    }
    public class ProductDto
    {
     
        public string ProductName;
        public int MinPrice;
        public int MaxPrice;
    }
    public class CityDto
    {
        public string CityName;
        public string ColorText;
        public double XCoordinate;
        public double YCoordinate;
        public int PoblaciónCenso;
        public int CostoApertura;
        public int CostoUnitarioProducto;


    }



}
