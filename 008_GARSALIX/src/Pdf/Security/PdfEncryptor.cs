/*
 * Implements the PDF standard security handler. It builds the encryption dictionary entries,
 * checks user or owner passwords against an existing dictionary, and encrypts or decrypts object
 * data. Two schemes are supported. The 40-bit and 128-bit RC4/AES path derives a file key from the
 * padded passwords using MD5 and RC4. The 256-bit AES path uses a random 32-byte file key, which
 * is wrapped under SHA-256-based (optionally revision-6 iterated) password hashes. Key material,
 * the MD5 digest and the RC4 state live in instance fields. So InitializeEncryption, a successful
 * password validation or DeriveFileKey must run before EncryptData or DecryptData can produce
 * usable keys.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GARSALIX.Components.PDFEngine.PDFObjects;
using ns7;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace Pdf.Security
{
	/// <summary>
	/// Holds both the settings (passwords, algorithm, key size, permission flags) and the derived
	/// key material. The derived material is overwritten each time keys are computed or a password
	/// is validated.
	/// </summary>
	internal class PdfEncryptor
	{
		private bool encryptMetadata;

		private CryptoMethod algorithm;

		private byte[] userPassword;

		private byte[] ownerPassword;

		private string unicodeUserPassword;

		private string unicodeOwnerPassword;

		private KeyBits keySize;

		private bool allowPrint;

		private bool fullQualityPrint;

		private bool allowModifyDocument;

		private bool allowInteractiveEdit;

		private bool allowFormsFill;

		private bool allowAssembleDocument;

		private bool allowExtractContent;

		private bool allowAccessibilityExtractContent;

		private object syncRoot;

		/// <summary>
		/// The 32-byte random key for 256-bit encryption. It is created in InitializeEncryption or
		/// recovered by DeriveFileKey, and used directly as the AES key for every object.
		/// </summary>
		private byte[] fileKey;

		/// <summary>
		/// Set by the caller. For the legacy path, revision 3 triggers the same extra MD5/RC4
		/// rounds as a 128-bit key. For 256-bit validation and DeriveFileKey, revision 6 selects
		/// the iterated hash.
		/// </summary>
		private int revision;

		/// <summary>
		/// Zero means "derive from the Allow flags"; any nonzero value is reported unchanged by
		/// GetPermissionFlags.
		/// </summary>
		private long permissions;

		/// <summary>
		/// Key length in bytes. It is 16 by default and recomputed whenever KeySize is assigned.
		/// </summary>
		private int keyLength;

		private byte[] fileId;

		/// <summary>
		/// Fixed 32-byte table used to fill short passwords and as the plaintext for the legacy
		/// user entry.
		/// </summary>
		private byte[] passwordPadding = new byte[] {40, 191, 78, 94, 78, 117, 138, 65, 100, 0, 78, 86, 255, 250, 1, 8, 46, 46, 0, 182, 208, 104, 62, 128, 47, 12, 169, 254, 100, 83, 105, 122};

		private byte[] aesSalt = new byte[] {115, 65, 108, 84};

		/// <summary>
		/// Shared RC4 permutation. Every Rc4Crypt call reads and mutates it, so each encryption
		/// pass must be preceded by Rc4Init.
		/// </summary>
		private byte[] rc4State = new byte[256];

		private byte[] encryptionKey;

		/// <summary>
		/// Owner entry written as /O. It is 32 bytes on the RC4/128-bit path and replaced with a
		/// 48-byte hash-plus-salts value on the 256-bit path.
		/// </summary>
		private byte[] ownerEntry = new byte[32];

		private byte[] paddedOwnerPassword = new byte[32];

		/// <summary>
		/// User entry written as /U, sized the same way as ownerEntry.
		/// </summary>
		private byte[] userEntry = new byte[32];

		private byte[] paddedUserPassword = new byte[32];

		/// <summary>
		/// Length of per-object keys, set only by InitializeEncryption: min(keyLength + 5, 16). For
		/// example, a 5-byte key gives 10 and a 16-byte key gives 16.
		/// </summary>
		private int objectKeyLength;

		private MD5Digest hasher;

		private byte[] userEncryptedKey;

		private byte[] ownerEncryptedKey;

		private byte[] perms;

		/// <summary>
		/// Defaults grant every permission and select RC4 with a 128-bit key, so keyLength starts
		/// at 16 to match.
		/// </summary>
		public PdfEncryptor()
		{
			this.allowPrint = true;
			this.fullQualityPrint = true;
			this.allowModifyDocument = true;
			this.allowInteractiveEdit = true;
			this.allowFormsFill = true;
			this.allowAssembleDocument = true;
			this.allowExtractContent = true;
			this.allowAccessibilityExtractContent = true;
			this.userPassword = null;
			this.ownerPassword = null;
			this.keySize = KeyBits.Bits128;
			this.algorithm = CryptoMethod.Rc4;
			this.keyLength = 16;
			this.encryptMetadata = true;
			this.syncRoot = new object();
		}
		public bool EncryptMetadata
		{
			get
			{
				return this.encryptMetadata;
			}
			set
			{
				this.encryptMetadata = value;
			}
		}
		public CryptoMethod EncryptionAlgorithm
		{
			get
			{
				return this.algorithm;
			}
			// The algorithm is stored before KeySize is assigned, so the KeySize setter validates
			// against the new algorithm and recomputes keyLength. Switching to AesR6 leaves the
			// key size untouched.
			set
			{
				if (this.algorithm != value)
				{
					this.algorithm = value;
					if (this.algorithm == CryptoMethod.Aes)
					{
						this.KeySize = KeyBits.Bits128;
					}
					if (this.algorithm == CryptoMethod.Rc4 && this.keySize == KeyBits.Bits256)
					{
						this.KeySize = KeyBits.Bits128;
					}
				}
			}
		}
		public byte[] UserPassword
		{
			get
			{
				return this.userPassword;
			}
			set
			{
				this.userPassword = value;
			}
		}
		public byte[] OwnerPassword
		{
			get
			{
				return this.ownerPassword;
			}
			set
			{
				this.ownerPassword = value;
			}
		}
		public string UnicodeUserPassword
		{
			get
			{
				return this.unicodeUserPassword;
			}
			set
			{
				this.unicodeUserPassword = value;
			}
		}
		public string UnicodeOwnerPassword
		{
			get
			{
				return this.unicodeOwnerPassword;
			}
			set
			{
				this.unicodeOwnerPassword = value;
			}
		}
		public KeyBits KeySize
		{
			get
			{
				return this.keySize;
			}
			// Rejects key sizes the current algorithm cannot use. keyLength is the enum's numeric
			// value divided by 8, so a value of 128 gives 16 bytes.
			set
			{
				if (this.algorithm == CryptoMethod.Aes && value == KeyBits.Bits40)
				{
					throw new ArgumentOutOfRangeException("KeySize", "AES encryption supports only 128bit and 256bit keys.");
				}
				if (this.algorithm == CryptoMethod.Rc4 && value == KeyBits.Bits256)
				{
					throw new ArgumentOutOfRangeException("KeySize", "RC4 encryption supports only 40bit and 128bit keys.");
				}
				this.keySize = value;
				this.keyLength = (int)this.keySize / 8;
			}
		}
		public bool AllowPrint
		{
			get
			{
				return this.allowPrint;
			}
			set
			{
				this.allowPrint = value;
			}
		}
		public bool FullQualityPrint
		{
			get
			{
				return this.fullQualityPrint;
			}
			set
			{
				this.fullQualityPrint = value;
			}
		}
		public bool AllowModifyDocument
		{
			get
			{
				return this.allowModifyDocument;
			}
			set
			{
				this.allowModifyDocument = value;
			}
		}
		public bool AllowInteractiveEdit
		{
			get
			{
				return this.allowInteractiveEdit;
			}
			set
			{
				this.allowInteractiveEdit = value;
			}
		}
		public bool AllowFormsFill
		{
			get
			{
				return this.allowFormsFill;
			}
			set
			{
				this.allowFormsFill = value;
			}
		}
		public bool AllowAssembleDocument
		{
			get
			{
				return this.allowAssembleDocument;
			}
			set
			{
				this.allowAssembleDocument = value;
			}
		}
		public bool AllowExtractContent
		{
			get
			{
				return this.allowExtractContent;
			}
			set
			{
				this.allowExtractContent = value;
			}
		}
		public bool AllowAccessibilityExtractContent
		{
			get
			{
				return this.allowAccessibilityExtractContent;
			}
			set
			{
				this.allowAccessibilityExtractContent = value;
			}
		}
		internal int Revision
		{
			get
			{
				return this.revision;
			}
			set
			{
				this.revision = value;
			}
		}
		internal long Permissions
		{
			get
			{
				return this.permissions;
			}
			set
			{
				this.permissions = value;
			}
		}
		internal int KeyLengthBytes
		{
			set
			{
				this.keyLength = value;
			}
		}
		/// <summary>
		/// Uses the explicitly set Permissions value when it is nonzero. Otherwise it starts from a
		/// fixed base and adds one bit per granted permission. Full-quality printing counts only
		/// when printing is allowed. With every flag true, 4294963392 + 3900 = 4294967292.
		/// </summary>
		internal long GetPermissionFlags()
		{
			if (this.permissions == 0L)
			{
				long num = 4294963392L;
				if (this.allowPrint)
				{
					num += 4L;
					if (this.fullQualityPrint)
					{
						num += 2048L;
					}
				}
				if (this.allowModifyDocument)
				{
					num += 8L;
				}
				if (this.allowExtractContent)
				{
					num += 16L;
				}
				if (this.allowInteractiveEdit)
				{
					num += 32L;
				}
				if (this.allowFormsFill)
				{
					num += 256L;
				}
				if (this.allowAccessibilityExtractContent)
				{
					num += 512L;
				}
				if (this.allowAssembleDocument)
				{
					num += 1024L;
				}
				return num;
			}
			return this.permissions;
		}
		internal byte[] FileId
		{
			set
			{
				this.fileId = value;
			}
		}
		private static byte[] CreateRandomBytes(int length)
		{
			byte[] result = new byte[length];
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(result);
			}
			return result;
		}
		/// <summary>
		/// Order matters on the legacy path. The owner entry feeds the MD5 input of the file key,
		/// and that key then encrypts the user entry. On the 256-bit path, the owner hash includes
		/// the finished 48-byte user entry, so ComputeUserKeys must precede ComputeOwnerKeys.
		/// </summary>
		internal void InitializeEncryption(byte[] ownerValue)
		{
			this.hasher = new MD5Digest();
			if (this.keySize != KeyBits.Bits256)
			{
				this.PadPasswords();
				this.ComputeOwnerEntry(ownerValue);
				this.ComputeEncryptionKey();
				this.ComputeUserEntry();
				// Per-object keys are the file key plus five object/generation bytes hashed by
				// MD5, capped at the 16-byte digest length.
				this.objectKeyLength = Math.Min(this.keyLength + 5, 16);
				return;
			}
			this.fileKey = CreateRandomBytes(32);
			this.ComputeUserKeys(this.fileKey);
			this.ComputeOwnerKeys(this.fileKey);
			this.ComputePerms(this.fileKey);
		}
		/// <summary>
		/// Produces the 48-byte /U value and the 32-byte /UE wrap of the file key. The password is
		/// normalized, UTF-8 encoded and truncated to 127 bytes. The 16 random bytes split into a
		/// validation salt (first 8) and a key salt (last 8).
		/// </summary>
		private void ComputeUserKeys(byte[] key)
		{
			string s = PasswordPrep.Prepare(this.unicodeUserPassword);
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			int num = (bytes.Length > 127) ? 127 : bytes.Length;
			byte[] array = CreateRandomBytes(16);
			byte[] array2 = new byte[num + 8];
			Array.Copy(bytes, 0, array2, 0, num);
			Array.Copy(array, 0, array2, num, 8);
			SHA256Managed sHA256Managed = new SHA256Managed();
			byte[] array3 = sHA256Managed.ComputeHash(array2);
			if (this.algorithm == CryptoMethod.AesR6)
			{
				array3 = this.ComputeHashR6(bytes, array3, null);
			}
			// /U is the 32-byte hash followed by both 8-byte salts, which is where the validation
			// code later reads bytes 32..39 and 40..47.
			this.userEntry = new byte[48];
			Array.Copy(array3, 0, this.userEntry, 0, array3.Length);
			Array.Copy(array, 0, this.userEntry, array3.Length, array.Length);
			array2 = new byte[num + 8];
			Array.Copy(bytes, 0, array2, 0, num);
			Array.Copy(array, 8, array2, num, 8);
			array3 = sHA256Managed.ComputeHash(array2);
			if (this.algorithm == CryptoMethod.AesR6)
			{
				array3 = this.ComputeHashR6(bytes, array3, null);
			}
			// A zero IV with CBC over the two 16-byte halves of the file key yields /UE.
			// DeriveFileKey reverses this with the same zero IV.
			byte[] iv = new byte[16];
			CbcBlockCipher aes = new CbcBlockCipher(new AesEngine());
			aes.Init(true, new ParametersWithIV(new KeyParameter(array3), iv));
			this.userEncryptedKey = new byte[32];
			aes.ProcessBlock(key, 0, this.userEncryptedKey, 0);
			aes.ProcessBlock(key, 16, this.userEncryptedKey, 16);
		}
		/// <summary>
		/// Same construction as ComputeUserKeys, except every hash input also ends with the full
		/// 48-byte user entry. That ties /O and /OE to that specific /U.
		/// </summary>
		private void ComputeOwnerKeys(byte[] key)
		{
			string s = PasswordPrep.Prepare(this.unicodeOwnerPassword);
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			int num = (bytes.Length > 127) ? 127 : bytes.Length;
			byte[] array = CreateRandomBytes(16);
			byte[] array2 = new byte[num + 8 + this.userEntry.Length];
			Array.Copy(bytes, 0, array2, 0, num);
			Array.Copy(array, 0, array2, num, 8);
			Array.Copy(this.userEntry, 0, array2, num + 8, this.userEntry.Length);
			SHA256Managed sHA256Managed = new SHA256Managed();
			byte[] array3 = sHA256Managed.ComputeHash(array2);
			if (this.algorithm == CryptoMethod.AesR6)
			{
				array3 = this.ComputeHashR6(bytes, array3, this.userEntry);
			}
			this.ownerEntry = new byte[48];
			Array.Copy(array3, 0, this.ownerEntry, 0, array3.Length);
			Array.Copy(array, 0, this.ownerEntry, array3.Length, array.Length);
			array2 = new byte[num + 8 + this.userEntry.Length];
			Array.Copy(bytes, 0, array2, 0, num);
			Array.Copy(array, 8, array2, num, 8);
			Array.Copy(this.userEntry, 0, array2, num + 8, this.userEntry.Length);
			array3 = sHA256Managed.ComputeHash(array2);
			if (this.algorithm == CryptoMethod.AesR6)
			{
				array3 = this.ComputeHashR6(bytes, array3, this.userEntry);
			}
			byte[] iv = new byte[16];
			CbcBlockCipher aes = new CbcBlockCipher(new AesEngine());
			aes.Init(true, new ParametersWithIV(new KeyParameter(array3), iv));
			this.ownerEncryptedKey = new byte[32];
			aes.ProcessBlock(key, 0, this.ownerEncryptedKey, 0);
			aes.ProcessBlock(key, 16, this.ownerEncryptedKey, 16);
		}
		/// <summary>
		/// Builds a 16-byte block: the permission value in 8 little-endian bytes, a byte chosen by
		/// EncryptMetadata, three fixed bytes and 4 random bytes. It is encrypted as a single AES
		/// block (no chaining) under the file key.
		/// </summary>
		private void ComputePerms(byte[] key)
		{
			byte[] array = new byte[16];
			long num = this.GetPermissionFlags();
			for (int i = 0; i < 8; i++)
			{
				array[i] = (byte)(num >> 8 * i & 255L);
			}
			array[8] = (byte)(this.encryptMetadata ? 84 : 70);
			array[9] = 97;
			array[10] = 100;
			array[11] = 98;
			byte[] random = CreateRandomBytes(4);
			Array.Copy(random, 0, array, 12, random.Length);
			this.perms = new byte[16];
			AesEngine engine = new AesEngine();
			engine.Init(true, new KeyParameter(key));
			engine.ProcessBlock(array, 0, this.perms, 0);
		}
		/// <summary>
		/// Each padded buffer is always exactly 32 bytes. A 3-byte password keeps its 3 bytes and
		/// takes padding table bytes 0..28 for positions 3..31. A null user password becomes the
		/// table itself, and a null or empty owner password reuses the padded user password.
		/// </summary>
		private void PadPasswords()
		{
			if (this.userPassword == null)
			{
				Array.Copy(this.passwordPadding, 0, this.paddedUserPassword, 0, 32);
			}
			else
			{
				Array.Copy(this.userPassword, 0, this.paddedUserPassword, 0, Math.Min(this.userPassword.Length, 32));
				if (this.userPassword.Length < 32)
				{
					Array.Copy(this.passwordPadding, 0, this.paddedUserPassword, this.userPassword.Length, 32 - this.userPassword.Length);
				}
			}
			if (this.ownerPassword != null && this.ownerPassword.Length != 0)
			{
				Array.Copy(this.ownerPassword, 0, this.paddedOwnerPassword, 0, Math.Min(this.ownerPassword.Length, 32));
				if (this.ownerPassword.Length < 32)
				{
					Array.Copy(this.passwordPadding, 0, this.paddedOwnerPassword, this.ownerPassword.Length, 32 - this.ownerPassword.Length);
					return;
				}
			}
			else
			{
				Array.Copy(this.paddedUserPassword, 0, this.paddedOwnerPassword, 0, 32);
			}
		}
		/// <summary>
		/// The MD5 input is the padded user password, the owner entry, the low 4 bytes of the
		/// permission value (little-endian), the file ID if set, and four 0xFF bytes when metadata
		/// stays unencrypted. The first keyLength digest bytes form the key.
		/// </summary>
		private void ComputeEncryptionKey()
		{
			this.encryptionKey = new byte[this.keyLength];
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(this.paddedUserPassword, 0, this.paddedUserPassword.Length);
			memoryStream.Write(this.ownerEntry, 0, this.ownerEntry.Length);
			long value = this.GetPermissionFlags();
			byte[] array = new byte[4];
			array[0] = (byte)value;
			array[1] = (byte)(value >> 8);
			array[2] = (byte)(value >> 16);
			array[3] = (byte)(value >> 24);
			memoryStream.Write(array, 0, 4);
			if (this.fileId != null)
			{
				memoryStream.Write(this.fileId, 0, this.fileId.Length);
			}
			if (!this.encryptMetadata)
			{
				memoryStream.WriteByte(255);
				memoryStream.WriteByte(255);
				memoryStream.WriteByte(255);
				memoryStream.WriteByte(255);
			}
			byte[] array2 = DigestUtilities.DoFinal(this.hasher, memoryStream.ToArray());
			Array.Copy(array2, 0, this.encryptionKey, 0, this.encryptionKey.Length);
			// For 128-bit keys or revision 3, the key is rehashed 50 times, each time hashing only
			// its first keyLength bytes and keeping that many.
			if (this.keySize == KeyBits.Bits128 || this.revision == 3)
			{
				for (int i = 0; i < 50; i++)
				{
					Array.Copy(DigestUtilities.DoFinal(this.hasher, this.encryptionKey), 0, this.encryptionKey, 0, this.encryptionKey.Length);
					this.hasher.Reset();
				}
			}
		}
		/// <summary>
		/// When an existing /O value is supplied, it is copied so the key computation reproduces
		/// the stored document's key. Otherwise /O is computed by RC4-encrypting the padded user
		/// password under a key hashed from the padded owner password.
		/// </summary>
		private void ComputeOwnerEntry(byte[] ownerValue)
		{
			if (ownerValue == null)
			{
				byte[] array = DigestUtilities.DoFinal(this.hasher, this.paddedOwnerPassword);
				if (this.keySize == KeyBits.Bits128 || this.revision == 3)
				{
					for (int i = 0; i < 50; i++)
					{
						array = DigestUtilities.DoFinal(this.hasher, array);
					}
				}
				byte[] array2 = new byte[this.keyLength];
				Array.Copy(array, 0, array2, 0, array2.Length);
				this.Rc4Init(array2, 0, array2.Length);
				this.Rc4Crypt(this.paddedUserPassword, 0, this.ownerEntry.Length, this.ownerEntry);
				// The 19 extra passes use keys whose bytes are the base key XORed with the pass
				// number 1..19. ValidateOwnerPassword undoes them by running 19 down to 0.
				if (this.keySize == KeyBits.Bits128 || this.revision == 3)
				{
					for (int j = 1; j < 20; j++)
					{
						for (int k = 0; k < array2.Length; k++)
						{
							array2[k] = (byte)(array[k] ^ j);
						}
						this.Rc4Init(array2, 0, array2.Length);
						this.Rc4Crypt(this.ownerEntry, 0, this.ownerEntry.Length, this.ownerEntry);
					}
					return;
				}
			}
			else
			{
				Array.Copy(ownerValue, 0, this.ownerEntry, 0, this.ownerEntry.Length);
			}
		}
		/// <summary>
		/// For 40-bit keys outside revision 3, /U is the padding table RC4-encrypted with the file
		/// key. Otherwise the first 16 bytes come from an MD5 of the padding and file ID, then go
		/// through 20 RC4 passes.
		/// </summary>
		private void ComputeUserEntry()
		{
			if (this.keySize != KeyBits.Bits128)
			{
				if (this.revision != 3)
				{
					this.Rc4Init(this.encryptionKey, 0, this.encryptionKey.Length);
					this.Rc4Crypt(this.passwordPadding, 0, this.passwordPadding.Length, this.userEntry);
					return;
				}
			}
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(this.passwordPadding, 0, this.passwordPadding.Length);
			if (this.fileId != null)
			{
				memoryStream.Write(this.fileId, 0, this.fileId.Length);
			}
			byte[] array = DigestUtilities.DoFinal(this.hasher, memoryStream.ToArray());
			Array.Copy(array, 0, this.userEntry, 0, 16);
			this.Rc4Init(this.encryptionKey, 0, this.encryptionKey.Length);
			this.Rc4Crypt(this.userEntry, 0, this.userEntry.Length, this.userEntry);
			for (int i = 1; i < 20; i++)
			{
				for (int j = 0; j < this.encryptionKey.Length; j++)
				{
					array[j] = (byte)(this.encryptionKey[j] ^ i);
				}
				this.Rc4Init(array, 0, this.encryptionKey.Length);
				this.Rc4Crypt(this.userEntry, 0, 16, this.userEntry);
			}
			// Only the first 16 bytes of the user entry carry the check value on this path.
			// ValidateUserPassword compares just those 16, so the remaining bytes are filler.
			Random random = new Random();
			for (int i = 16; i < 32; i++)
			{
				this.userEntry[i] = (byte)random.Next(256);
			}
		}
		/// <summary>
		/// Uses the low 3 bytes of the object number and low 2 bytes of the generation,
		/// little-endian. For example, object 5 generation 0 appends 05 00 00 00 00. The salt table
		/// is appended only for Aes. This depends on InitializeEncryption having set encryptionKey
		/// and objectKeyLength.
		/// </summary>
		private byte[] ComputeObjectKey(int objectNumber, int generation)
		{
			byte[] array = new byte[5];
			array[0] = (byte)objectNumber;
			array[1] = (byte)(objectNumber >> 8);
			array[2] = (byte)(objectNumber >> 16);
			array[3] = (byte)generation;
			array[4] = (byte)(generation >> 8);
			MemoryStream memoryStream = new MemoryStream();
			memoryStream.Write(this.encryptionKey, 0, this.encryptionKey.Length);
			memoryStream.Write(array, 0, array.Length);
			if (this.algorithm == CryptoMethod.Aes)
			{
				memoryStream.Write(this.aesSalt, 0, this.aesSalt.Length);
			}
			byte[] array2 = DigestUtilities.DoFinal(this.hasher, memoryStream.ToArray());
			byte[] array3 = new byte[this.objectKeyLength];
			Array.Copy(array2, 0, array3, 0, this.objectKeyLength);
			return array3;
		}
		/// <summary>
		/// Standard RC4 key scheduling, with the key bytes cycled from offset through offset +
		/// length - 1. A null or empty key leaves the previous state unchanged.
		/// </summary>
		private void Rc4Init(byte[] key, int offset, int length)
		{
			if (key != null && key.Length != 0)
			{
				int num = 0;
				int num2 = 0;
				for (int i = 0; i < 256; i++)
				{
					this.rc4State[i] = (byte)i;
				}
				for (int i = 0; i < 256; i++)
				{
					num2 = (int)(key[num + offset] + this.rc4State[i]) + num2 & 255;
					byte b = this.rc4State[i];
					this.rc4State[i] = this.rc4State[num2];
					this.rc4State[num2] = b;
					num = (num + 1) % length;
				}
			}
		}
		/// <summary>
		/// The stream counters restart at zero on every call, so the output matches RC4 only right
		/// after Rc4Init. Each input byte is read before its output slot is written, so input and
		/// output may be the same array.
		/// </summary>
		private void Rc4Crypt(byte[] input, int offset, int length, byte[] output)
		{
			length += offset;
			int num = 0;
			int num2 = 0;
			for (int i = offset; i < length; i++)
			{
				num = (num + 1 & 255);
				num2 = ((int)this.rc4State[num] + num2 & 255);
				byte b = this.rc4State[num];
				this.rc4State[num] = this.rc4State[num2];
				this.rc4State[num2] = b;
				output[i - offset] = (byte)(input[i] ^ this.rc4State[(int)(this.rc4State[num] + this.rc4State[num2] & 255)]);
			}
		}
		/// <summary>
		/// On the 256-bit path it only compares a hash against /U and leaves the keys alone. On the
		/// legacy path it reruns InitializeEncryption with the stored /O. A true result therefore
		/// also leaves encryptionKey and objectKeyLength ready for DecryptData.
		/// </summary>
		internal bool ValidateUserPassword(byte[] userValue, byte[] ownerValue)
		{
			bool flag = true;
			if (this.keySize == KeyBits.Bits256)
			{
				if (userValue == null || userValue.Length < 48)
				{
					return false;
				}
				byte[] array = new byte[8];
				byte[] array2 = new byte[8];
				// Bytes 32..39 of /U are the validation salt that ComputeUserKeys stored after the
				// hash.
				Array.Copy(userValue, 32, array, 0, 8);
				Array.Copy(userValue, 40, array2, 0, 8);
				string s = PasswordPrep.Prepare(this.unicodeUserPassword);
				byte[] bytes = Encoding.UTF8.GetBytes(s);
				int num = (bytes.Length > 127) ? 127 : bytes.Length;
				byte[] array3 = new byte[num + 8];
				Array.Copy(bytes, 0, array3, 0, num);
				Array.Copy(array, 0, array3, num, 8);
				byte[] array4 = new SHA256Managed().ComputeHash(array3);
				if (this.revision == 6)
				{
					// Revision 6 feeds ComputeHashR6 the password truncated to the same 127 bytes
					// used in the first hash.
					if (num < bytes.Length)
					{
						byte[] array5 = new byte[num];
						Buffer.BlockCopy(bytes, 0, array5, 0, num);
						bytes = array5;
					}
					array4 = this.ComputeHashR6(bytes, array4, null);
				}
				for (int j = 0; j < 32; j++)
				{
					if (userValue[j] != array4[j])
					{
						flag = false;
						break;
					}
				}
			}
			else
			{
				// A byte password takes precedence. The Unicode one is UTF-8 encoded only when no
				// byte password was given.
				if (this.userPassword == null && this.unicodeUserPassword != null)
				{
					this.userPassword = Encoding.UTF8.GetBytes(this.unicodeUserPassword);
				}
				if (userValue == null || (ownerValue != null && ownerValue.Length < 32))
				{
					return false;
				}
				this.InitializeEncryption(ownerValue);
				// Sixteen bytes are compared when the user entry was built by the MD5/multi-pass
				// branch of ComputeUserEntry, and 32 for the single-pass 40-bit form.
				int num2 = (this.keySize == KeyBits.Bits128 || this.revision == 3) ? 16 : 32;
				if (userValue.Length < num2)
				{
					return false;
				}
				for (int i = 0; i < num2; i++)
				{
					if (userValue[i] != this.userEntry[i])
					{
						flag = false;
						break;
					}
				}
			}
			return flag;
		}
		/// <summary>
		/// On the legacy path, the owner password does not check /O directly. It decrypts /O back
		/// into the padded user password, stores that as UserPassword, and then delegates to
		/// ValidateUserPassword.
		/// </summary>
		internal bool ValidateOwnerPassword(byte[] userValue, byte[] ownerValue)
		{
			if (this.keySize == KeyBits.Bits256)
			{
				if (userValue == null || userValue.Length < 48 || ownerValue == null || ownerValue.Length < 48)
				{
					return false;
				}
				byte[] array = new byte[8];
				byte[] array2 = new byte[8];
				Array.Copy(ownerValue, 32, array, 0, 8);
				Array.Copy(ownerValue, 40, array2, 0, 8);
				string s = PasswordPrep.Prepare(this.unicodeOwnerPassword);
				byte[] bytes = Encoding.UTF8.GetBytes(s);
				int num = (bytes.Length > 127) ? 127 : bytes.Length;
				byte[] array3 = new byte[num + 8 + 48];
				Array.Copy(bytes, 0, array3, 0, num);
				Array.Copy(array, 0, array3, num, 8);
				// The owner hash input includes the whole 48-byte /U, mirroring ComputeOwnerKeys.
				Array.Copy(userValue, 0, array3, num + 8, 48);
				SHA256Managed sHA256Managed = new SHA256Managed();
				byte[] array4 = sHA256Managed.ComputeHash(array3);
				if (this.revision == 6)
				{
					if (userValue.Length > 48)
					{
						byte[] array5 = new byte[48];
						Buffer.BlockCopy(userValue, 0, array5, 0, 48);
						userValue = array5;
					}
					if (num < bytes.Length)
					{
						byte[] array6 = new byte[num];
						Buffer.BlockCopy(bytes, 0, array6, 0, num);
						bytes = array6;
					}
					array4 = this.ComputeHashR6(bytes, array4, userValue);
				}
				int num2 = 32;
				for (int i = 0; i < num2; i++)
				{
					if (ownerValue[i] != array4[i])
					{
						return false;
					}
				}
				return true;
			}
			if (ownerValue == null || ownerValue.Length < 32)
			{
				return false;
			}
			if (this.ownerPassword == null && this.unicodeOwnerPassword != null)
			{
				this.ownerPassword = Encoding.UTF8.GetBytes(this.unicodeOwnerPassword);
			}
			this.hasher = new MD5Digest();
			this.PadPasswords();
			byte[] array7 = DigestUtilities.DoFinal(this.hasher, this.paddedOwnerPassword);
			if (this.keySize == KeyBits.Bits128 || this.revision == 3)
			{
				for (int j = 0; j < 50; j++)
				{
					array7 = DigestUtilities.DoFinal(this.hasher, array7);
				}
			}
			// The RC4 key here is 16 bytes for a 128-bit size and 5 bytes otherwise, matching the
			// key length used when /O was created.
			int num3 = (this.keySize == KeyBits.Bits128) ? 16 : 5;
			byte[] array8 = new byte[num3];
			Array.Copy(array7, 0, array8, 0, array8.Length);
			byte[] array9 = new byte[32];
			if (this.keySize == KeyBits.Bits40 && this.revision != 3)
			{
				this.Rc4Init(array8, 0, array8.Length);
				this.Rc4Crypt(ownerValue, 0, array9.Length, array9);
			}
			else
			{
				Array.Copy(ownerValue, 0, array9, 0, array9.Length);
				// Runs the creation passes in reverse: keys XORed with 19 down to 0, where pass 0
				// uses the base key itself.
				for (int k = 19; k >= 0; k--)
				{
					for (int l = 0; l < array8.Length; l++)
					{
						array8[l] = (byte)(array7[l] ^ k);
					}
					this.Rc4Init(array8, 0, array8.Length);
					this.Rc4Crypt(array9, 0, array9.Length, array9);
				}
			}
			// The decrypted value is already 32 bytes, so PadPasswords copies it without adding
			// padding.
			this.userPassword = array9;
			return this.ValidateUserPassword(userValue, ownerValue);
		}
		internal byte[] EncryptData(byte[] data, int objectNumber, int generation)
		{
			byte[] result = null;
			if (this.algorithm == CryptoMethod.Rc4)
			{
				byte[] key = this.ComputeObjectKey(objectNumber, generation);
				this.Rc4Init(key, 0, key.Length);
				result = new byte[data.Length];
				this.Rc4Crypt(data, 0, data.Length, result);
			}
			else if (this.algorithm == CryptoMethod.Aes || this.algorithm == CryptoMethod.AesR6)
			{
				// Each AES encryption gets a fresh random 16-byte IV. 128-bit AES uses the
				// per-object key, and 256-bit uses the file key for every object.
				byte[] array = CreateRandomBytes(16);
				byte[] key = (this.keySize == KeyBits.Bits128) ? this.ComputeObjectKey(objectNumber, generation) : this.fileKey;
				Decryptor encryptor = new Decryptor(true, key, array);
				result = encryptor.Process(data);
			}
			return result;
		}
		internal byte[] DecryptData(byte[] data, int objectNumber, int generation)
		{
			byte[] result = null;
			if (this.algorithm == CryptoMethod.Rc4)
			{
				byte[] key = this.ComputeObjectKey(objectNumber, generation);
				this.Rc4Init(key, 0, key.Length);
				result = new byte[data.Length];
				this.Rc4Crypt(data, 0, data.Length, result);
			}
			else if (this.algorithm == CryptoMethod.Aes || this.algorithm == CryptoMethod.AesR6)
			{
				// The first 16 bytes are taken as the IV and the rest as ciphertext. Data of 16
				// bytes or fewer, and any exception from the decryptor, leave the result null.
				if (data.Length > 16)
				{
					byte[] array = new byte[16];
					Array.Copy(data, 0, array, 0, array.Length);
					byte[] array2 = new byte[data.Length - array.Length];
					Array.Copy(data, array.Length, array2, 0, array2.Length);
					byte[] key = (this.keySize == KeyBits.Bits128) ? this.ComputeObjectKey(objectNumber, generation) : this.fileKey;
					Decryptor decryptor = new Decryptor(false, key, array);
					try
					{
						result = decryptor.Process(array2);
					}
					catch
					{
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Recovers the 256-bit file key from /UE (user) or /OE (owner). It rebuilds the same
		/// password hash used to wrap it, this time with the 8-byte key salt at bytes 40..47, and
		/// AES-CBC-decrypts with a zero IV. Short entries raise ArgumentException before any state
		/// changes.
		/// </summary>
		internal void DeriveFileKey(bool isUser, byte[] userValue, byte[] userKeyValue, byte[] ownerValue, byte[] ownerKeyValue, byte[] permsValue)
		{
			byte[] encryptedKey = isUser ? userKeyValue : ownerKeyValue;
			if (userValue == null || userValue.Length < 48 || (!isUser && (ownerValue == null || ownerValue.Length < 48)) || encryptedKey == null || encryptedKey.Length < 32 || permsValue == null || permsValue.Length < 16)
			{
				throw new ArgumentException("The encryption dictionary entries are too short.");
			}
			byte[] array = new byte[8];
			byte[] array2 = new byte[16];
			byte[] array3 = null;
			byte[] key = null;
			string text = isUser ? this.UnicodeUserPassword : this.UnicodeOwnerPassword;
			if (text == null)
			{
				text = "";
			}
			string s = PasswordPrep.Prepare(text);
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			int num = (bytes.Length > 127) ? 127 : bytes.Length;
			// Only the first 48 bytes of /U enter the owner hash, so longer stored values are
			// trimmed.
			if (userValue.Length > 48)
			{
				byte[] array4 = new byte[48];
				Buffer.BlockCopy(userValue, 0, array4, 0, 48);
				userValue = array4;
			}
			if (num < bytes.Length)
			{
				byte[] array5 = new byte[num];
				Buffer.BlockCopy(bytes, 0, array5, 0, num);
				bytes = array5;
			}
			if (isUser)
			{
				key = userKeyValue;
				Array.Copy(userValue, 40, array, 0, 8);
				array3 = new byte[num + 8];
				Array.Copy(bytes, 0, array3, 0, num);
				Array.Copy(array, 0, array3, num, 8);
			}
			else
			{
				key = ownerKeyValue;
				Array.Copy(ownerValue, 40, array, 0, 8);
				array3 = new byte[num + 8 + 48];
				Array.Copy(bytes, 0, array3, 0, num);
				Array.Copy(array, 0, array3, num, 8);
				Array.Copy(userValue, 0, array3, num + 8, 48);
			}
			byte[] array6 = new SHA256Managed().ComputeHash(array3);
			if (this.Revision == 6)
			{
				if (isUser)
				{
					array6 = this.ComputeHashR6(bytes, array6, null);
				}
				else
				{
					array6 = this.ComputeHashR6(bytes, array6, userValue);
				}
			}
			byte[] key2 = new byte[16];
			CbcBlockCipher aes = new CbcBlockCipher(new AesEngine());
			aes.Init(false, new ParametersWithIV(new KeyParameter(array6), key2));
			this.fileKey = new byte[32];
			aes.ProcessBlock(key, 0, this.fileKey, 0);
			aes.ProcessBlock(key, 16, this.fileKey, 16);
			AesEngine engine = new AesEngine();
			engine.Init(false, new KeyParameter(this.fileKey));
			engine.ProcessBlock(permsValue, 0, array2, 0);
		}
		/// <summary>
		/// Iterated hash for revision 6. Each round builds 64 copies of password, current hash and
		/// optional user key. It AES-128-CBC-encrypts them with the hash's first 16 bytes as key
		/// and next 16 as IV. The first 16 ciphertext bytes' sum mod 3 then picks SHA-256, SHA-384
		/// or SHA-512 for the next hash.
		/// </summary>
		protected byte[] ComputeHashR6(byte[] password, byte[] hash, byte[] userKey)
		{
			HashAlgorithm[] array = new HashAlgorithm[3];
			array[0] = new SHA256Managed();
			array[1] = new SHA384Managed();
			array[2] = new SHA512Managed();
			byte[] array2 = new byte[65536];
			byte[] key = new byte[16];
			byte[] array3 = new byte[16];
			int num = 0;
			int num2 = 1;
			byte[] array4 = new byte[65536];
			int num3 = 0;
			// At least 64 rounds run. After that, rounds continue while the last encrypted byte
			// exceeds the round count minus 32. Round 64 stops once that byte is at most 32.
			while (num3 < 64 || (int)(array4[num2 - 1] & byte.MaxValue) > num3 - 32)
			{
				num = 0;
				for (int i = 0; i < 64; i++)
				{
					// The repeated block is always a multiple of 16 bytes. For example, a 5-byte
					// password and 32-byte hash give 37 × 64 = 2368 bytes, or 148 AES blocks.
					Buffer.BlockCopy(password, 0, array2, num, password.Length);
					num += password.Length;
					Buffer.BlockCopy(hash, 0, array2, num, hash.Length);
					num += hash.Length;
					if (userKey != null)
					{
						Buffer.BlockCopy(userKey, 0, array2, num, userKey.Length);
						num += userKey.Length;
					}
				}
				num2 = num;
				Buffer.BlockCopy(hash, 0, key, 0, 16);
				Buffer.BlockCopy(hash, 16, array3, 0, 16);
				CbcBlockCipher aes = new CbcBlockCipher(new AesEngine());
				aes.Init(true, new ParametersWithIV(new KeyParameter(key), array3));
				for (num = 0; num < num2; num += 16)
				{
					aes.ProcessBlock(array2, num, array4, num);
				}
				int num4 = 0;
				for (int j = 0; j < 16; j++)
				{
					num4 += (int)(array4[j] & byte.MaxValue);
					num4 %= 3;
				}
				hash = array[num4].ComputeHash(array4, 0, num2);
				num3++;
			}
			// SHA-384 or SHA-512 output is cut to 32 bytes so the result can key AES-256.
			if (hash.Length > 32)
			{
				byte[] array5 = new byte[32];
				Buffer.BlockCopy(hash, 0, array5, 0, 32);
				hash = array5;
			}
			return hash;
		}
		/// <summary>
		/// Chooses /V, /R, /Length and the crypt-filter method from the algorithm and key size.
		/// Unencrypted metadata with RC4 moves to V4/R4, which adds a crypt filter dictionary. For
		/// example, 128-bit RC4 with metadata encrypted gives V2/R3 and no /CF.
		/// </summary>
		internal PdfIndirectObject BuildEncryptDictionary()
		{
			string name;
			int num;
			int version;
			int revisionNumber;
			if (this.algorithm == CryptoMethod.Rc4)
			{
				name = "/V2";
				if (!this.encryptMetadata)
				{
					num = 128;
					version = 4;
					revisionNumber = 4;
				}
				else if (this.keySize == KeyBits.Bits128)
				{
					num = 128;
					version = 2;
					revisionNumber = 3;
				}
				else
				{
					num = 40;
					version = 1;
					revisionNumber = 2;
				}
			}
			else if (this.keySize == KeyBits.Bits256)
			{
				num = 256;
				version = 5;
				revisionNumber = ((this.algorithm == CryptoMethod.AesR6) ? 6 : 5);
				name = "/AESV3";
			}
			else
			{
				num = 128;
				version = 4;
				revisionNumber = 4;
				name = "/AESV2";
			}
			PdfDictionary dictionary = new PdfDictionary();
			dictionary["/Filter"] = new PdfName("/Standard");
			dictionary["/Length"] = new PdfNumber((double)num);
			dictionary["/O"] = new PdfString(this.ownerEntry);
			dictionary["/U"] = new PdfString(this.userEntry);
			// /OE, /UE and /Perms are set only by the 256-bit path, so RC4 and 128-bit AES
			// dictionaries omit them.
			if (this.ownerEncryptedKey != null)
			{
				dictionary["/OE"] = new PdfString(this.ownerEncryptedKey);
			}
			if (this.userEncryptedKey != null)
			{
				dictionary["/UE"] = new PdfString(this.userEncryptedKey);
			}
			if (this.perms != null)
			{
				dictionary["/Perms"] = new PdfString(this.perms);
			}
			// The long value is truncated to a 32-bit int before being stored, so the
			// all-permissions value 4294967292 is written as -4.
			dictionary["/P"] = new PdfNumber((double)((int)this.GetPermissionFlags()));
			dictionary["/V"] = new PdfNumber((double)version);
			dictionary["/R"] = new PdfNumber((double)revisionNumber);
			if (version == 4 && revisionNumber == 4 || version == 5 && (revisionNumber == 5 || revisionNumber == 6))
			{
				dictionary["/StmF"] = new PdfName("/StdCF");
				dictionary["/StrF"] = new PdfName("/StdCF");
				PdfDictionary cryptFilter = new PdfDictionary();
				cryptFilter["/CFM"] = new PdfName(name);
				cryptFilter["/AuthEvent"] = new PdfName("/DocOpen");
				cryptFilter["/Length"] = new PdfNumber((double)num);
				PdfDictionary filters = new PdfDictionary();
				filters["/StdCF"] = cryptFilter;
				dictionary["/CF"] = filters;
				if (!this.encryptMetadata)
				{
					dictionary["/EncryptMetadata"] = new PdfBoolean(false);
				}
			}
			return new PdfIndirectObject(dictionary);
		}
	}
}
