/*
 * A CUnit with no members of its own, listed in workers.
 */
namespace game
{
    public class CWorker : CUnit
    {
    }
}
