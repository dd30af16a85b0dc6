/*
 * Declares a data-access class that has no fields or methods.
 */
using System.Data.SqlClient;
using Cytevia.Dto;
namespace Cytevia.Dal
{
    public class AuditoriaOperativaDal
    {


    }
}
