using System;

namespace GARSALIX.Components.PDFView4NET.Annotations
{
    /// <summary>
    /// Specifies the flags of an annotation.
    /// </summary>
    [Flags]
    public enum PDFAnnotationFlags
    {
        /// <summary>
        /// Single-bit flags from 1 to 512 that can be combined; for example Print | ReadOnly equals
        /// 68.
        /// </summary>
        Invisible = 1,
        Hidden = 2,
        Print = 4,
        NoZoom = 8,
        NoRotate = 16,
        NoView = 32,
        ReadOnly = 64,
        Locked = 128,
        ToggleNoView = 256,
        LockedContents = 512
    }
}
