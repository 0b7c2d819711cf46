namespace TorveRex.Bizlogic.ProcessEventArgs
{
    /// <summary>
    /// TBContext 进度事件的委托。
    /// </summary>
    public delegate void ProcessEventHandler(object sender, global::TorveRex.Bizlogic.Common.ProcessEventArgs e);
}
