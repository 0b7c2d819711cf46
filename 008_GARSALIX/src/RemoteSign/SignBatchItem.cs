namespace RemoteSign
{
    /// <summary>
    /// 批量签章中的一个签章位置（IRemoteSign.PdfSealBatch 的 signPositionList 元素）。
    /// </summary>
    public class SignBatchItem
    {
    }
}
