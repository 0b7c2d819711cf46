/*
 * Stores license data as XML and registry entries. LicenseValuesCollection turns a multi-valued
 * name/value set into Values/Value elements and back, and uses the same XML string for binary
 * serialisation. ExtendedLicensePack holds ExtendedLicense objects reachable by position or serial
 * number. It writes them, with a saveToShared flag and the meta values, under a Licenses root, and
 * LoadFromXml reads that layout back. Limit disposes its attached license and supplies registry
 * helpers that map a hash of a name to a GUID-named key, a reversible character transform with
 * Base64, and the string hash the mapping uses.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Microsoft.Win32;
using System.Text;
using System.Runtime.Serialization;
using System.Globalization;
using PathOperations;
using DeviceSpaces;

namespace Xheo.Licensing
{	
	[Serializable]
	internal class LicenseValuesCollection: NameValueCollection, ISerializable
	{
		public LicenseValuesCollection(): base()
		{
		}
		
		/// <summary>
		/// Sets NameObjectCollectionBase.IsReadOnly, after which Add, Set, Remove and Clear throw
		/// NotSupportedException.
		/// </summary>
		internal void MakeReadOnly()
		{
			IsReadOnly = true;
		}	
		
		
		/// <summary>
		/// Appends one Values element to parentNode and returns it. Each value of a key becomes its
		/// own Value element, so key a with values 1 and 2 writes two elements, both with key="a".
		/// When parentNode is itself an XmlDocument it supplies the document, because OwnerDocument
		/// is null for a document node.
		/// </summary>
		public XmlNode WriteValuesTo(XmlNode parentNode)
		{
			if (parentNode == null) 
				throw new ArgumentNullException("parentNode"); 
      
			XmlDocument doc = parentNode is XmlDocument ? (XmlDocument)parentNode : parentNode.OwnerDocument;
      
			XmlNode root = doc.CreateElement("Values");

			parentNode.AppendChild(root);
			
			foreach(string key in Keys) 
			{
				// Entries stored under a null key are skipped, so they do not survive a round
				// trip.
				if(key == null)
					continue;

				string[] values = GetValues(key);
				
				if (values == null)
					continue;
				
				foreach(string value in values) 
				{
					XmlNode node = doc.CreateElement("Value");
					
					XmlAttribute att = doc.CreateAttribute("key");
					
					att.Value = key;
					node.Attributes.Append(att);
					att = doc.CreateAttribute("value");
					att.Value = value;
					node.Attributes.Append(att);
					root.AppendChild(node);
				}
			}
			
			return root;
		}
		
		public void ReadValuesFrom(XmlNode node)
		{
			// Replaces the current contents: clearing comes first, so a null node leaves the
			// collection empty.
			Clear();
			
			if (node == null)
				return;
				
			XmlNodeList children = node.SelectNodes("Value");
			foreach(XmlNode children1 in children)
			{
				if (children1.Attributes["key"] == null)
					continue;
					
				if (children1.Attributes["value"] == null && children1.InnerText == null)
					continue;
						
				string key = children1.Attributes["key"].Value;
				// Without a value attribute, the element's inner XML becomes the value.
				string value = children1.Attributes["value"] != null ? children1.Attributes["value"].Value : children1.InnerXml;
					
				// Add rather than Set, so repeated Value elements with the same key rebuild a
				// multi-valued entry.
				Add(key, value);
			}
		}
		
		public string ToXmlString()
		{
			XmlDocument doc = new XmlDocument();
			
			XmlNode decl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			doc.AppendChild(decl);

			WriteValuesTo(doc);

			return doc.OuterXml;
		}
		
		public void LoadFromXml(string xml)
		{	
			XmlDocument doc = new XmlDocument();
			// A null XmlResolver keeps the parser from fetching external DTDs or entities while
			// loading.
			doc.XmlResolver = null;

			doc.LoadXml(xml);

			ReadValuesFrom(doc.DocumentElement);
		}
		
		public void Add(string key)
		{
			// Single-argument Add is rejected outright; values need both a key and a value.
			throw new NotSupportedException();
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// The whole collection travels as one XML string named Collection, and the protected
			// constructor below reads it back through LoadFromXml.
			info.AddValue("Collection", ToXmlString());
		}

		// for ISerializable
		protected LicenseValuesCollection(SerializationInfo info, StreamingContext context) 
		{
			LoadFromXml(info.GetString("Collection"));
		}
	}
	
	[Serializable]
	internal class ExtendedLicensePack: CollectionBase, ICloneable, IDisposable
	{		
		internal string _location;
		private bool _saveToShared;
		private LicenseValuesCollection _metaValues = new LicenseValuesCollection();
		internal bool _isEmbedded;
		/// <summary>
		/// Not serialised, and Clone does not copy it either.
		/// </summary>
		[NonSerialized] internal RsaKeyPair KeyPair;
			
		public ExtendedLicensePack():base(){}
    
		/// <summary>
		/// Release the memory (license objects) associated with this pack.
		/// </summary>
		public void Dispose()
		{
			// Every license is disposed before the list is cleared, so license objects still
			// referenced elsewhere end up disposed too.
			foreach(ExtendedLicense license in this)
			{
				license.Dispose();
			}
			Clear();
			GC.SuppressFinalize(this);
		}
		
		public LicenseValuesCollection MetaValues
		{
			get
			{
				return _metaValues;
			}
		}
		
		#region SaveToShared property
		public bool SaveToShared
		{
			get
			{
				return _saveToShared;
			}
			set
			{
				_saveToShared = value;
			}
		}
		#endregion

		public ExtendedLicense this[int index]
		{
			get
			{
				// as yields null when the slot holds something other than an ExtendedLicense.
				return List[index] as ExtendedLicense;
			}
			set
			{
				List[index] = value;
			}
		}

		public ExtendedLicense this[string index]
		{
			get
			{
				// An unknown serial gives index -1, and the CollectionBase list then throws
				// ArgumentOutOfRangeException rather than returning null.
				return this[IndexOfSerial(index)];
			}
			set
			{
				// The license's own SerialNumber must equal the key. After that check, an existing
				// entry is replaced in place or the license is appended.
				if(value.SerialNumber != index)
					throw new LicenseException("E_InvalidSerialForIndexer");

				int elem = IndexOfSerial(index);
				if(elem == -1)
					Add(value);
				else
					this[elem] = value;				
			}
		}

		public int IndexOfSerial(string serial)
		{
			for (int i = 0; i < Count; i++)
			{
				// Matches either SerialNumber or AbsoluteSerialNumber and returns the first hit,
				// or -1 when none matches, as on an empty pack.
				if(this[i].SerialNumber == serial || this[i].AbsoluteSerialNumber == serial)
					return i;
			}
			return -1;
		}

	    public void Add(ExtendedLicense license)
	    {
			List.Add(license);
			// After appending, the license is given this pack through that call; the string
			// indexer, LoadFromXml and Clone all add through here.
			license.__n4bf5122f344554c53bde2ebb(this);
	    }

		public bool Contains(ExtendedLicense license)
		{
			return List.Contains(license);
		}
    
		/// <summary>
		/// Serialise to a string
		/// </summary>
		/// <returns>The License Pack information as a string</returns>
		public string ToXml()
		{
			// Output order is the declaration, then a Licenses root that has saveToShared="true"
			// only when the flag is set. The root holds one entry per license, written by fbm, and
			// a Meta element only when there are values.
			XmlDocument doc = new XmlDocument();

			XmlNode root = doc.CreateElement("Licenses");
			doc.PreserveWhitespace = true;
	
			if (SaveToShared == true)
			{
				XmlAttribute att;
				
				att = doc.CreateAttribute("saveToShared");
				att.Value = "true";
				root.Attributes.Append(att);
			}

			XmlNode decl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			doc.AppendChild(decl);

			// serialise all the licenses
			foreach(ExtendedLicense license in this)
			{				
				license.fbm(root);
			}

			// serialise the meta data
			XmlNode mdata = doc.CreateElement("Meta");
			// WriteValuesTo always appends a Values element, so ChildNodes[0] below is that
			// element. It has children only if some non-null key had a value; otherwise Meta is
			// left out.
			MetaValues.WriteValuesTo(mdata);

			// only serialise mdata if something valuable is retained
			if(mdata.ChildNodes[0].HasChildNodes)
			{
				root.AppendChild(mdata);
			}			
			
			// The root is appended after the declaration so the declaration comes first in
			// OuterXml.
			doc.AppendChild(root);
			
			return doc.OuterXml;
		}
	
		/// <summary>
		///	Sets the value of this pack from a string which has the same format as the string returned by ToXml()
		/// </summary>
		/// <param name="input">The string containing data to parse</param>
		public void LoadFromXml(string input)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(input);
			// The flag only changes when the attribute is present, and otherwise keeps its current
			// value. XmlConvert.ToBoolean accepts true, false, 1 or 0 and throws FormatException
			// on other text.
			if(doc.DocumentElement.Attributes["saveToShared"] != null)
				SaveToShared = System.Xml.XmlConvert.ToBoolean(doc.DocumentElement.Attributes["saveToShared"].Value);
			// Existing licenses are removed without being disposed before the loaded ones are
			// added.
			Clear();
			XmlNodeList licNodes = doc.DocumentElement.SelectNodes("License");
			foreach(XmlNode login in licNodes)
			{
				Add(new ExtendedLicense(login));
			}

			XmlNode mdata = StaticHelpers.aal(doc.DocumentElement, "Meta/Values");
			if(mdata != null)
			{
				MetaValues.ReadValuesFrom(mdata);
			}

			// Fallback: when no License child was found but the raw text contains License
			// anywhere, the whole input goes to one new ExtendedLicense through ze.
			if(Count == 0 && input.IndexOf("License") > -1)
			{
				ExtendedLicense single = new ExtendedLicense();

				single.ze(input);

				Add(single);
			}
		}

		/// <summary>
		/// ICloneable support
		/// </summary>
		/// <returns>An object which exactly reproduces this object</returns>
		public object Clone()
		{
			// Each license is copied by feeding its zg output into ze on a new instance.
			// _metaValues is assigned by reference, so both packs share one
			// LicenseValuesCollection, and KeyPair is not copied.
			ExtendedLicensePack elp = new ExtendedLicensePack();
			elp._isEmbedded = this._isEmbedded;
			elp._location = this._location;
			elp._metaValues = this._metaValues;
			elp._saveToShared = this._saveToShared;
			foreach(ExtendedLicense license in this)
			{
				ExtendedLicense l2 = new ExtendedLicense();
				l2.ze(license.zg());
				elp.Add(l2);
			}
			return elp;
		}
	}
}

namespace PathOperations
{
	internal sealed partial class RsaKeyPair: IDisposable
	{
		private bool disposed = false;
		
		private partial struct RsaKeyParts
		{
			/// <summary>
			/// Repeats the whole sequence until eah() returns true. Any exception inside an attempt
			/// is swallowed and the loop simply runs again.
			/// </summary>
			public RsaKeyParts (int Keysize)
			{
				KeySize = Keysize;
				
				// Every field of the struct must be definitely assigned before the instance method
				// eah can be called, so all start as null.
				this.PrimeP = this.PrimeQ = this.PublicExponent = this.PrivateExponent = null;
				this.Modulus = null;
				do 
				{
					try 
					{
						PublicExponent = az.aav(0x10001);
						PrimeP = az.aav(Keysize, 4, null );
						PrimeQ = az.aav(Keysize, 4, null );
						if (az.aay(PrimeP, PrimeQ)) { az temp = PrimeP; PrimeP = PrimeQ; PrimeQ = temp; }          // p > q , p < q
						Modulus = az.aax(PrimeP, PrimeQ);
						az phi = az.aax(az.aaw(PrimeP, az.aav(1)), az.aaw(PrimeQ, az.aav(1)));
						PrivateExponent = PublicExponent.aaw(phi);
					} 
					catch 
					{
					}
				} while(!eah());
			}

			/// <summary>
			/// Stores the supplied values unchanged; nothing here checks that they fit together.
			/// </summary>
			public RsaKeyParts (az p, az q, az E, az N, az d, int Keysize) 
			{
				PrimeP = p;
				PrimeQ = q;
				PublicExponent = E;
				Modulus = N;
				PrivateExponent = d;
				KeySize = Keysize;
			}

			public az PrimeP;
			public az PrimeQ;
			public az PublicExponent;
			public az PrivateExponent;
			public az Modulus;
			public int KeySize;
		}
		private RsaKeyParts keyParts;          // The key parts to use with this instance.
		private RSACryptoServiceProvider rsaProvider;
		private RandomNumberGenerator random = null;   // Random number generator.
		private System.ComponentModel.License license = null;
		
		private RsaKeyParts[] keyPartsSet = null;
		internal string LicenseData = null;

		internal static readonly Version VersionOne = new Version(1,0);
		internal static readonly Version VersionTwo = new Version(2,0);
		public static readonly Version DefaultVersion = VersionTwo;

		/// <summary>
		/// Each instance starts at DefaultVersion, which is VersionTwo (2.0).
		/// </summary>
		private Version version = DefaultVersion;
		private static RsaKeyPair instance;
		private static Hashtable cache = new Hashtable();

		public RsaKeyPair() : base() {}

		public RsaKeyPair(string access) : base()
		{
			// Both loading constructors hand their source to aah; the parameterless constructor
			// leaves the key parts unset.
			aah(access);
		}

		public RsaKeyPair(Stream access) : base()
		{
			aah(access);
		}
	}
}

namespace DeviceSpaces
{
	internal class TimestampedTable
	{
		public Hashtable Entries = new Hashtable();
		/// <summary>
		/// Stamped once at construction; Now.ToUniversalTime gives the same instant as
		/// DateTime.UtcNow.
		/// </summary>
		public DateTime CreatedUtc = DateTime.Now.ToUniversalTime();
	}
}

namespace PathOperations
{
	internal class LicenseException: ApplicationException {
		private string messageKey;

		public LicenseException()
			: base() 
		{
		}
		public LicenseException(string message)
		{
			// The key is kept only in messageKey and not passed to the base constructor, so
			// Exception.Message keeps its default text; the args overload stores only the format.
			this.messageKey = message;
		}
		public LicenseException(string format, object[] args) 
		{
			this.messageKey = format;
		}
	}
}

namespace DeviceSpaces
{
	internal partial class StaticHelpers
	{
		internal StaticHelpers()
		{
		}
	}
}

namespace Xheo.Licensing
{
	[Serializable]
	internal abstract partial class Limit : MarshalByRefObject, IDisposable
	{
		#region private fields and accessors
		internal string _loadReference;
		#endregion
		

		private static string _resourceRoot;

		#region IDisposable Members

		/// <summary>
		/// Dispose of resources associated with this Limit
		/// </summary>
		public void Dispose()
		{	
			Dispose2(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of resources associated with this Limit
		/// </summary>
		protected virtual void Dispose2(bool disposing)
		{
			// Only an explicit Dispose releases the attached license; the finalizer passes false
			// and leaves it alone. The field is cleared before Dispose runs on the old value, so a
			// repeated call finds null.
			if (disposing)
			{
				if (aar != null)
				{
					ExtendedLicense temp = aar;
					aar = null;
					temp.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// Finalise this object
		/// </summary>
		~Limit()
		{
			Dispose2(false);
		}
		
		/// <summary>
		/// Finds or creates a per-name registry mapping and returns an open, writable GUID key,
		/// which the caller must close, or null. The name's hash, as decimal text, is the value
		/// name under the .lic subkey, the value's data is a braced GUID, and that GUID key's
		/// default value repeats the hash text. createNew reports that no mapping existed. With
		/// bOnlyCheckExistence the method then returns null without writing.
		/// </summary>
		public static RegistryKey OpenLicenseKey(string prettyName, bool bOnlyCheckExistence, out bool createNew)
		{
			//create .lic CLSID  ,and set .lic CLSID's name value is a GUID
			//under HKEY_CLASSES_ROOT\CLSID create a new subkey, using the GUID above as its name
			//Set the value of the new key to refer to the hashcode of prettyName
			RegistryKey lKey = null;
			Guid newguid = Guid.NewGuid();
			// Format B gives a braced GUID, uppercased here. It is generated on every call but
			// only written when no mapping exists yet.
			string sGuid = newguid.ToString("B", CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
			int iHashCode = HashName(prettyName);
			string sHashCode = iHashCode.ToString(CultureInfo.InvariantCulture);
			createNew = false;
			string sGet =".lic";
			try
			{
				bool bIsInCurrentUser = false;
				// HKEY_CLASSES_ROOT is tried first. A SecurityException or
				// UnauthorizedAccessException switches to the per-user software\Classes branch,
				// and bIsInCurrentUser makes the later CLSID lookups use that same hive.
				try 
				{
					//while "lic\\CLSlD" key does not exists create one.
					lKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sGet + "\\CLS" + "lD\\", true);
					if( lKey == null)
						lKey = CreateSubKeyPath(Microsoft.Win32.Registry.ClassesRoot, sGet + "\\CLS" + "lD");
				}
				catch(System.Security.SecurityException)
				{
					lKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("software\\Classes\\" + sGet + "\\CLS" + "1D\\", true);
					if( lKey == null)
						lKey = CreateSubKeyPath(Microsoft.Win32.Registry.CurrentUser, "software\\Classes\\" + sGet + "\\CLS" + "1D");
					bIsInCurrentUser = true;
				}
				catch(System.UnauthorizedAccessException)
				{
					lKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("software\\Classes\\" + sGet + "\\CLS" + "1D\\", true);
					if( lKey == null)
						lKey = CreateSubKeyPath(Microsoft.Win32.Registry.CurrentUser, "software\\Classes\\" + sGet + "\\CLS" + "1D");
					bIsInCurrentUser = true;
				}

				// A missing value means this name has no mapping yet in the chosen hive.
				object o = lKey.GetValue(sHashCode);
				if(o == null)
				{
					createNew = true;
					if (bOnlyCheckExistence == true)
						return null;

					// The mapping value is written and the .lic key closed before the GUID key is
					// created, so the key returned is the new GUID key.
					lKey.SetValue(sHashCode, sGuid);
					lKey.Close();
					if(!bIsInCurrentUser) 
					{
						using(RegistryKey lKey2 = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLS" + "ID", true)) 
						{
							lKey = lKey2.CreateSubKey(sGuid);
						}						
					}
					else 
					{
						using(RegistryKey lKey2 = CreateSubKeyPath(Microsoft.Win32.Registry.CurrentUser, "Software\\Classes\\CLS" + "ID")) 
						{
							lKey = lKey2.CreateSubKey(sGuid);
						}						
					}
					// Set the default value of the GUID key to the hash code.
					lKey.SetValue(null, sHashCode);
				}
				else
				{
					// A non-string value, a GUID key whose default value differs from the hash, or
					// a GUID key that cannot be opened (the null reference throws into the catch)
					// all end in null.
					sGuid = o as string;
					if(sGuid == null)
						return null;
					lKey.Close();
					if(!bIsInCurrentUser) 
					{
						lKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLS" + "ID\\" + sGuid, true);
					}
					else 
					{
						lKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Classes\\CLS" + "ID\\" + sGuid, true);								
					}
					string sHash = lKey.GetValue(null) as string;
					if(sHash != sHashCode)
						return null;
				}
			}
			catch(Exception)
			{
				// Any exception closes whatever key is open and turns into a null result, so
				// registry errors do not reach the caller.
				if(lKey != null)
				{
					lKey.Close();
					((IDisposable)lKey).Dispose();
				}
				lKey = null;
			}			
			return lKey;
		}
		/// <summary>
		/// Walks keyName one backslash-separated segment at a time, opening each segment writable
		/// or creating it. Each key it leaves behind is closed, baseKey included, so only the
		/// returned leaf stays open. For Software\Classes\CLSID under CurrentUser it opens or
		/// creates Software, then Classes, then CLSID.
		/// </summary>
		public static RegistryKey CreateSubKeyPath(RegistryKey baseKey, string keyName)
		{
			//this key does not exist, I will create it
			string[] keyes = keyName.Split('\\');
			RegistryKey tempKey = baseKey;
			RegistryKey lKey = null;
			RegistryKey lKeyTemp = null;
			foreach(string key in keyes)
			{
				//open
				lKeyTemp = tempKey.OpenSubKey(key, true);
				if(lKeyTemp == null)
				{
					//create
					lKeyTemp = tempKey.CreateSubKey(key);
				}
				//close old
				tempKey.Close();
				((IDisposable)tempKey).Dispose();
				tempKey = lKeyTemp;
			}
			lKey = tempKey;
			return lKey;
		}
		
		/// <summary>
		/// Each character is XORed with (i * 111) &amp; 255 for its position i, which changes only
		/// the low byte; the UTF-16 little-endian bytes are then Base64-encoded. For "AB", 'A' at
		/// i=0 uses mask 0 and stays 65, while 'B' (66) at i=1 uses 111 and becomes 45. At i=3 the
		/// mask is 333 &amp; 255 = 77.
		/// </summary>
		public static string EncodeText(string message)
		{
			char[] chars = message.ToCharArray();
			for(int i = 0; i < chars.Length; i++)
				chars[i] = (char)((int)chars[i] ^ ((i * 111) & 255));
			return Convert.ToBase64String(Encoding.Unicode.GetBytes(chars));
		}
		public static string DecodeText(string message)
		{
			// Reverses EncodeText: after Base64 decoding to UTF-16 the same position masks are
			// applied, and XOR with an equal mask restores each character. Text that is not valid
			// Base64 throws FormatException.
			char[] chars = Encoding.Unicode.GetChars(Convert.FromBase64String(message));
			for(int i = 0; i < chars.Length; i++)
				chars[i] = (char)((int)chars[i] ^ ((i * 111) & 255));
			return new string(chars);			
		}

		internal static int HashName(string str)
		{
			// Starts at 5381, and for each character multiplies by 33 (shift by 5 plus itself) and
			// XORs in the char code. In the default unchecked context the uint wraps, and the
			// final cast can give a negative int. For "A", 5381 * 33 = 177573, and XOR 65 gives
			// 177636. A null str throws NullReferenceException. OpenLicenseKey names registry
			// values with this result, so it must not change for a given name.
			uint hash = 5381;
			for(int i = 0, length = str.Length; i < length; i++)
			{
				hash = ((hash << 5) + hash) ^ str[i];
			}
			return (int)hash;
		}
	}
}
