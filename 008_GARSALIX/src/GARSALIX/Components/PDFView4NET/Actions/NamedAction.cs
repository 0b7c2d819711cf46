namespace GARSALIX.Components.PDFView4NET.Actions
{
    /// <summary>
    /// Specifies a predefined named action.
    /// </summary>
    public enum NamedAction
    {
        /// <summary>
        /// NextPage is 0 and is the default.
        /// </summary>
        NextPage = 0,
        PrevPage = 1,
        FirstPage = 2,
        LastPage = 3,
        Print = 4
    }
}
