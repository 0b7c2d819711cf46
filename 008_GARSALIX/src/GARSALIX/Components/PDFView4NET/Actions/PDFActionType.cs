namespace GARSALIX.Components.PDFView4NET.Actions
{
    /// <summary>
    /// Specifies the type of a PDF action.
    /// </summary>
    public enum PDFActionType
    {
        /// <summary>
        /// Unknown at 0 covers action types that are not recognized.
        /// </summary>
        Unknown = 0,
        GoTo = 1,
        RemoteGoTo = 2,
        Uri = 3,
        Launch = 4,
        Named = 5,
        Hide = 6
    }
}
