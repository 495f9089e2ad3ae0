/*
 * A CUnit with no members of its own, kept in the heroes list.
 */
namespace game
{
    public class CHero : CUnit
    {
    }
}
