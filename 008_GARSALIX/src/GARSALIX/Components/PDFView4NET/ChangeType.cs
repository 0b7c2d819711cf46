namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the kind of change made to a collection.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// Add is 0, so a default-initialized value reads as Add.
        /// </summary>
        Add = 0,
        Insert = 1,
        ItemUpdate = 2,
        Move = 3,
        Remove = 4,
        Replace = 5,
        Clear = 6
    }
}
