/*
 * Role codes; 2 and 3 are unassigned, so casting them gives unnamed values.
 */
namespace Cytevia.Dto
{
    public enum ERol
    {
        None = 0,
        Admin = 1,
        Tutor = 4,
        Estudiante = 5,
    }
}
