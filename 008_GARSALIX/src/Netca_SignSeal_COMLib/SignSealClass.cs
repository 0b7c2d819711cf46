/*
 * Binds the creatable COM coclass behind SignSeal to a managed class. Every member is an extern
 * InternalCall method that the runtime forwards to the native object, using the same dispatch IDs
 * as ISignSeal. ClassInterfaceType.None means COM clients see only ISignSeal and SignSeal, not a
 * generated class interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Netca_SignSeal_COMLib
{
    [Guid("AFE55C77-414F-4468-BB02-9B60AC62261E")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class SignSealClass : ISignSeal, SignSeal
    {
        /// <summary>
        /// Bind passes an integer type and a BSTR sn to the COM object, and the members that take
        /// integer indexes hand them over unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Bind([In] int type, [In][MarshalAs(UnmanagedType.BStr)] string sn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(3)]
        public virtual extern string GetSealName([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(4)]
        public virtual extern string ReadSealData([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void WriteSealData([In][MarshalAs(UnmanagedType.BStr)] string name, [In][MarshalAs(UnmanagedType.BStr)] string seal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void DeleteSealData([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(7)]
        public virtual extern string GetSealType([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void ResetSealData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void WriteSESealData([In][MarshalAs(UnmanagedType.BStr)] string sealData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern int GetSealDataType([In] int index);

        /// <summary>
        /// The native method returns an interface pointer that the marshaler wraps as SESeal, which
        /// gives access to the ISESeal members of the seal at that index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(11)]
        public virtual extern SESeal GetSESealObject([In] int index);

        /// <summary>
        /// For COM methods useException marshals as VARIANT_BOOL by default, with true as -1 and
        /// false as 0. GetLastError and GetLastErrorMsg, declared next to it, are the matching
        /// integer and BSTR getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void SetErrorMode([In] bool useException);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(13)]
        public virtual extern string GetLastErrorMsg();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern int GetLastError();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDriverVersion();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void SetAutoUpdateSealTag(int tag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern int GetAutoUpdateSealTag();
    }
}
