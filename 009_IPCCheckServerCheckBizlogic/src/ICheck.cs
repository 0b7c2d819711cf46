/*
 * Declares a check taking one object argument and returning a ChkMsg.
 */
namespace IPCCheckServer.CheckBizlogic
{
    interface ICheck
    {
        ChkMsg Check(object obj);
    }
}
