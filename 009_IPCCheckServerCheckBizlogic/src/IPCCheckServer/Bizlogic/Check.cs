namespace IPCCheckServer.Bizlogic
{
    /// <summary>
    /// Handler that runs one check on the given object and returns its result message.
    /// </summary>
    public delegate CheckBizlogic.ChkMsg DoHandler(object obj);
}
