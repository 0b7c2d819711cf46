/*
 * Base class with only a protected constructor, so code outside its hierarchy cannot create it
 * directly.
 */
namespace Decoding
{
    class SharedBase
    {
        protected SharedBase()
        {

        }
    }
}
