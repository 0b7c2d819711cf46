/*
 * Binds a COM coclass, identified by its Guid attribute, to a managed class so that its key-pair
 * methods can be called from C#. ComImport with extern InternalCall members means the class has no
 * method bodies and the runtime forwards every call to the COM object. ClassInterfaceType.None
 * exposes only the implemented interfaces, IKeyPair and keypair, rather than a generated class
 * interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetcaPkiLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2D7FAA2C-0339-4117-A7EE-F8FBCEAB8407")]
    [ComImport]
    public class keypairClass : IKeyPair, keypair
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Device GetDevice();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int GetCertificateCount();
        /// <summary>
        /// The index is passed unchanged to the COM method, and the marshaler wraps the returned
        /// interface pointer as a Certificate.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Certificate GetCertifcate([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern bool UpdateCertifcate([In][MarshalAs(UnmanagedType.Interface)] Certificate cert);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern bool RegCertificates();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool UnRegCertificates();
        /// <summary>
        /// Sign, Verify, Encrypt and Decrypt pass their data as VARIANTs (UnmanagedType.Struct) and
        /// choose the operation with an integer algo code. The returned object is whatever the COM
        /// method places in the VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Sign([In] int algo, [In][MarshalAs(UnmanagedType.Struct)] object tbs);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern bool Verify([In] int algo, [In][MarshalAs(UnmanagedType.Struct)] object tbs, [In][MarshalAs(UnmanagedType.Struct)] object signature);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Encrypt([In] int algo, [In][MarshalAs(UnmanagedType.Struct)] object clear);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Decrypt([In] int algo, [In][MarshalAs(UnmanagedType.Struct)] object cipher);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void Delete();
    }
}
