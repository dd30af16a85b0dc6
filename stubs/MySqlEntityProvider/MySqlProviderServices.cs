// Stand-in for an EF6 provider for MariaDB/MySQL, which no served package has: it runs the
// model's function imports (stored procedures) over MySqlConnector and nothing else. Queries
// built from LINQ or Entity SQL are not supported.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Xml;
using MySqlConnector;

namespace Cytevia.Stubs.MySqlEntityProvider
{
    public class MySqlProviderServices : DbProviderServices
    {
        public static readonly MySqlProviderServices Instance = new MySqlProviderServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            if (!(commandTree is DbFunctionCommandTree function))
            {
                throw new NotSupportedException("Only stored procedure calls are supported: " + commandTree.GetType().Name);
            }
            var command = new MySqlCommand(function.EdmFunction.StoreFunctionNameAttribute ?? function.EdmFunction.Name) { CommandType = CommandType.StoredProcedure };
            foreach (var parameter in function.Parameters)
            {
                var kind = ((PrimitiveType)parameter.Value.EdmType).PrimitiveTypeKind;
                // Every parameter is sent as input whatever its mode in the model, unlike EF's own
                // providers, which also return output parameters.
                command.Parameters.Add(new MySqlParameter(parameter.Key, DbTypeOf(kind)) { Direction = ParameterDirection.Input });
            }
            return CreateCommandDefinition(command);
        }

        /// <summary>
        /// The token is fixed here, whereas a real provider derives it from the connected server.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "MariaDB";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new MySqlProviderManifest();

        private static DbType DbTypeOf(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.Byte: return DbType.Byte;
                case PrimitiveTypeKind.Int16: return DbType.Int16;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Decimal: return DbType.Decimal;
                case PrimitiveTypeKind.Double: return DbType.Double;
                case PrimitiveTypeKind.Single: return DbType.Single;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                case PrimitiveTypeKind.Time: return DbType.Time;
                default: return DbType.String;
            }
        }
    }

    public class MySqlProviderManifest : DbXmlEnabledProviderManifest
    {
        private const string Xml = @"<ProviderManifest Namespace=""MySql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest""><Types>
<Type Name=""int"" PrimitiveTypeKind=""Int32""/><Type Name=""bigint"" PrimitiveTypeKind=""Int64""/><Type Name=""smallint"" PrimitiveTypeKind=""Int16""/>
<Type Name=""tinyint"" PrimitiveTypeKind=""Byte""/><Type Name=""bit"" PrimitiveTypeKind=""Boolean""/><Type Name=""bool"" PrimitiveTypeKind=""Boolean""/>
<Type Name=""double"" PrimitiveTypeKind=""Double""/><Type Name=""float"" PrimitiveTypeKind=""Single""/>
<Type Name=""decimal"" PrimitiveTypeKind=""Decimal""><FacetDescriptions><Precision Minimum=""1"" Maximum=""65"" DefaultValue=""18"" Constant=""false""/><Scale Minimum=""0"" Maximum=""30"" DefaultValue=""2"" Constant=""false""/></FacetDescriptions></Type>
<Type Name=""datetime"" PrimitiveTypeKind=""DateTime""><FacetDescriptions><Precision Minimum=""0"" Maximum=""6"" DefaultValue=""0"" Constant=""false""/></FacetDescriptions></Type>
<Type Name=""date"" PrimitiveTypeKind=""DateTime""><FacetDescriptions><Precision Minimum=""0"" Maximum=""0"" DefaultValue=""0"" Constant=""true""/></FacetDescriptions></Type>
<Type Name=""time"" PrimitiveTypeKind=""Time""><FacetDescriptions><Precision Minimum=""0"" Maximum=""6"" DefaultValue=""0"" Constant=""false""/></FacetDescriptions></Type>
<Type Name=""char"" PrimitiveTypeKind=""String""><FacetDescriptions><MaxLength Minimum=""1"" Maximum=""255"" DefaultValue=""255"" Constant=""false""/><Unicode DefaultValue=""true"" Constant=""true""/><FixedLength DefaultValue=""true"" Constant=""true""/></FacetDescriptions></Type>
<Type Name=""varchar"" PrimitiveTypeKind=""String""><FacetDescriptions><MaxLength Minimum=""1"" Maximum=""65535"" DefaultValue=""65535"" Constant=""false""/><Unicode DefaultValue=""true"" Constant=""true""/><FixedLength DefaultValue=""false"" Constant=""true""/></FacetDescriptions></Type>
<Type Name=""text"" PrimitiveTypeKind=""String""><FacetDescriptions><MaxLength DefaultValue=""65535"" Constant=""true""/><Unicode DefaultValue=""true"" Constant=""true""/><FixedLength DefaultValue=""false"" Constant=""true""/></FacetDescriptions></Type>
<Type Name=""longtext"" PrimitiveTypeKind=""String""><FacetDescriptions><MaxLength DefaultValue=""2147483647"" Constant=""true""/><Unicode DefaultValue=""true"" Constant=""true""/><FixedLength DefaultValue=""false"" Constant=""true""/></FacetDescriptions></Type>
</Types></ProviderManifest>";

        public MySqlProviderManifest() : base(XmlReader.Create(new StringReader(Xml)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        /// <summary>
        /// This always throws, unlike EF providers, which map each model type to a store type.
        /// </summary>
        public override TypeUsage GetStoreType(TypeUsage edmType) => throw new NotSupportedException();

        protected override XmlReader GetDbInformation(string informationType) => throw new NotSupportedException();
    }
}
