/*
 * Keeps the settings of a security handler: eight permission flags, owner and user passwords, a
 * crypt method, a filter kind, a revision, key data, four 32-byte entry buffers, an MD5 provider
 * field and a lock object. A new handler starts fully permissive with no passwords, the V2 crypt
 * method, the Standard filter and metadata encryption switched on.
 */
using System.Security.Cryptography;
using Functions;
using Crypto;
namespace Encryption
{
	internal class SecurityHandler
	{
		private bool encryptMetadata;
		private FilterKind filter;
		private byte[] ownerPassword;
		private byte[] userPassword;
		private CryptMethod cryptMethod;
		private bool allowPrint;
		private bool allowModify;
		private bool allowCopy;
		private bool allowAnnotations;
		private bool allowFillForms;
		private bool allowExtract;
		private bool allowAssemble;
		private bool allowHighQualityPrint;
		private object syncRoot;
		private long permissionBits;
		/// <summary>
		/// Starts at -1 rather than 0, so a revision that was never set can be told apart from any
		/// real non-negative one.
		/// </summary>
		private int revision = -1;
		private byte[] documentId;
		/// <summary>
		/// Fixed 32-byte table, the same length as each of the four entry buffers below.
		/// </summary>
		private byte[] passwordPadding = new byte[] {
			40, 191, 78, 94, 78, 117,
			138, 65, 100, 0, 78, 86,
			255, 250, 1, 8, 46, 46,
			0, 182, 208, 104, 62, 128,
			47, 12, 169, 254, 100, 83,
			105, 122};
		private byte[] aesSalt = new byte[] {
			115, 65, 108, 84};
		private byte[] cipherState = new byte[256];
		private byte[] encryptionKey;
		private int keyLength;
		private System.Security.Cryptography.MD5CryptoServiceProvider md5;
		/// <summary>
		/// The four entry buffers are allocated at 32 bytes each up front, so code filling them can
		/// rely on that length.
		/// </summary>
		private byte[] ownerEntry = new byte[32];
		private byte[] userEntry = new byte[32];
		private byte[] ownerKeyEntry = new byte[32];
		private byte[] userKeyEntry = new byte[32];
		public SecurityHandler()
		{
			allowPrint = true;
			allowModify = true;
			allowCopy = true;
			allowAnnotations = true;
			allowFillForms = true;
			allowExtract = true;
			allowAssemble = true;
			allowHighQualityPrint = true;
			ownerPassword = null;
			userPassword = null;
			cryptMethod = CryptMethod.V2;
			filter = FilterKind.Standard;
			encryptMetadata = true;
			syncRoot = new object();
		}
	}
}
