/*
 * Binds the creatable COM coclass for a single seal, marked FCanCreate, to a managed class whose
 * extern InternalCall members forward each call to the native object. It implements ISESeal and
 * the SESeal coclass interface with the same dispatch IDs, 10 to 18, so late-bound and early-bound
 * callers reach the same methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Netca_SignSeal_COMLib
{
    [Guid("F033CED6-E13C-41E2-B4C2-5C9F3B2BFA78")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class SESealClass : ISESeal, SESeal
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Decode([In][MarshalAs(UnmanagedType.BStr)] string pVal);

        /// <summary>
        /// The getters return BSTRs, which the marshaler copies into managed strings and then
        /// frees.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(11)]
        public virtual extern string Encode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(12)]
        public virtual extern string GetIssuerCert();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern int GetSignCertCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(14)]
        public virtual extern string GetSignCert([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(15)]
        public virtual extern string GetPictureData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(16)]
        public virtual extern string GetPictureType();

        /// <summary>
        /// GetPictureHeight and GetPictureWidth return plain 32-bit integers and need no marshaling
        /// attributes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern int GetPictureHeight();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern int GetPictureWidth();
    }
}
