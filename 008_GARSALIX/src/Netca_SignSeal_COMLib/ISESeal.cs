/*
 * Defines the COM interop surface for seals. ISESeal and ISignSeal are dual interfaces whose
 * methods run in the COM server. SESeal and SignSeal reuse those Guids and carry CoClass
 * attributes, so C# code can write new SESeal() or new SignSeal() and get SESealClass or
 * SignSealClass instances. ISignSeal.GetSESealObject returns an SESeal, which links the two: a
 * caller picks a seal by index on the SignSeal side and then reads it through the ISESeal members.
 * Strings cross as BSTRs and integers as 32-bit values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Netca_SignSeal_COMLib
{
    /// <summary>
    /// A ComImport interface defaults to dual and FDual is set, so early-bound calls go through the
    /// vtable in declaration order. Reordering or inserting members here shifts the slots and calls
    /// the wrong native method.
    /// </summary>
    [Guid("803D7AA2-7C3B-4E76-9F56-136D2A012787")]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [ComImport]
    public interface ISESeal
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Decode([In][MarshalAs(UnmanagedType.BStr)] string pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(11)]
        string Encode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(12)]
        string GetIssuerCert();

        /// <summary>
        /// GetSignCertCount and GetSignCert form a count and indexed-getter pair, and the index is
        /// passed unchanged to the COM method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        int GetSignCertCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(14)]
        string GetSignCert([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(15)]
        string GetPictureData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(16)]
        string GetPictureType();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        int GetPictureHeight();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        int GetPictureWidth();
    }

    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("36FEFD36-88B1-4361-A22C-99BFE864E01A")]
    [ComImport]
    public interface ISignSeal
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Bind([In] int type, [In][MarshalAs(UnmanagedType.BStr)] string sn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(3)]
        string GetSealName([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(4)]
        string ReadSealData([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void WriteSealData([In][MarshalAs(UnmanagedType.BStr)] string name, [In][MarshalAs(UnmanagedType.BStr)] string seal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void DeleteSealData([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(7)]
        string GetSealType([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void ResetSealData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void WriteSESealData([In][MarshalAs(UnmanagedType.BStr)] string sealData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        int GetSealDataType([In] int index);

        /// <summary>
        /// The returned interface pointer is wrapped as SESeal, so the caller sees the members of
        /// ISESeal.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(11)]
        SESeal GetSESealObject([In] int index);

        /// <summary>
        /// By default a bool parameter on a COM interface method marshals as VARIANT_BOOL, so true
        /// crosses as -1 and false as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void SetErrorMode([In] bool useException);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(13)]
        string GetLastErrorMsg();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        int GetLastError();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(15)]
        string GetDriverVersion();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void SetAutoUpdateSealTag(int tag);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        int GetAutoUpdateSealTag();

    }

    /// <summary>
    /// Coclass interfaces: the names SESealClass and SignSealClass are created through.
    /// </summary>
    [Guid("803D7AA2-7C3B-4E76-9F56-136D2A012787")]
    [CoClass(typeof(SESealClass))]
    [ComImport]
    public interface SESeal : ISESeal
    {
    }

    /// <summary>
    /// Used with new, this interface creates a SignSealClass through the CoClass attribute, and
    /// because it shares ISignSeal's Guid both names refer to the same COM interface.
    /// </summary>
    [Guid("36FEFD36-88B1-4361-A22C-99BFE864E01A")]
    [CoClass(typeof(SignSealClass))]
    [ComImport]
    public interface SignSeal : ISignSeal
    {
    }
}
