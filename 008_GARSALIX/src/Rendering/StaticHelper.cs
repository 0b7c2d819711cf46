/*
 * Has no members, and its private constructor blocks instances from outside.
 */
namespace Rendering
{
    internal class StaticHelper
    {
        private StaticHelper()
        {
        }
    }
}
