using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace LicenseManager
{
	/// <summary>
	/// Application settings.
	/// </summary>
	public class Settings
    {
        /// <summary>
        /// The settings file path.
        /// </summary>
        private string path;

		/// <summary>
		/// The dictionary.
		/// </summary>
		private Dictionary<string, string> dictionary;

		/// <summary>
		/// Initializes a new instance of the <see cref="Settings"/> class.
		/// </summary>
		public Settings()
		{
            // Folder id used in the settings path. Only an academic-only install (Rebro-A.exe
            // present without Rebro.exe) selects 29; every other layout, including neither
            // executable present, keeps 20.
            int fid = 20;
            if (System.IO.File.Exists(Application.StartupPath + "\\Rebro-A.exe"))
            {
                if (System.IO.File.Exists(Application.StartupPath + "\\Rebro.exe"))
                {
                    fid = 20;
                }
                else //Academicのみのパターンはないはずだけどわかりやすいのでここにコードを記す。
                {
                    fid = 29;
                }
            }
            // Each folder id gets its own settings file, e.g. fid 29 gives "...\TALDEVIA
            // Systems\Rebro LicenseManager\29\Settings.xml" under local application data, so the
            // editions never share values.
            path = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + String.Format("\\TALDEVIA Systems\\Rebro LicenseManager\\{0}\\Settings.xml", fid);
            // Starts empty; every getter returns its default until Load fills this, and setters
            // change only memory because nothing here writes the file back.
            dictionary = new Dictionary<string, string>();
		}


		/// <summary>
		/// Gets or sets the auto run.
		/// </summary>
		/// <value>The auto run.</value>
		public bool AutoRun
		{
			get
			{
                try {
                    // A missing key means true, so auto run is on until it is explicitly stored as
                    // false.
                    if (!dictionary.ContainsKey("AutoRun"))
                        return (true);
                    bool result = true;
                    // An unparsable stored value is swallowed and the default true is returned
                    // instead of throwing.
                    try { result = bool.Parse(dictionary["AutoRun"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
			}

			set
			{
                try {
                    dictionary["AutoRun"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the page.
		/// </summary>
		/// <value>The page.</value>
		public int Page
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("Page"))
                        return (0);
                    int result = 0;
                    // A non-numeric stored page falls back to 0 rather than throwing.
                    try { result = int.Parse(dictionary["Page"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["Page"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the NetOnly.
		/// </summary>
		/// <value>The NetOnly.</value>
		public bool NetOnly
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("NetOnly"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["NetOnly"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["NetOnly"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the CheckedRunFromRebro.
		/// </summary>
		/// <value>The CheckedRunFromRebro.</value>
		public bool CheckedRunFromRebro
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("CheckedRunFromRebro"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["CheckedRunFromRebro"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["CheckedRunFromRebro"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the RunFromRebro.
		/// </summary>
		/// <value>The RunFromRebro.</value>
		public bool RunFromRebro
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("RunFromRebro"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["RunFromRebro"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["RunFromRebro"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the serial number.
		/// </summary>
		/// <value>The serial number.</value>
		public string SerialNumber
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("SerialNumber"))
                        return (string.Empty);
                    string result = string.Empty;
                    try { result = dictionary["SerialNumber"]; } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["SerialNumber"] = value;
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("Password"))
                        return (string.Empty);
                    string result = string.Empty;
                    // A stored value that is not valid Base64 or fails to decrypt yields an empty
                    // string, so a corrupt entry reads as "no password".
                    try { result = this.CodeLock(dictionary["Password"], false); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    // Only the encrypted Base64 form is kept in the dictionary; null or empty is
                    // stored as an empty string.
                    dictionary["Password"] = this.CodeLock(value, true);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the SavePassword.
		/// </summary>
		/// <value>The SavePassword.</value>
		public bool SavePassword
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("SavePassword"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["SavePassword"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["SavePassword"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the Electric.
		/// </summary>
		/// <value>The Electric.</value>
		public bool Electric
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("Electric"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["Electric"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["Electric"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}
		/// <summary>
		/// Gets or sets the NetElectric.
		/// </summary>
		/// <value>The NetElectric.</value>
		public bool NetElectric
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("NetElectric"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["NetElectric"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["NetElectric"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}
		/// <summary>
		/// Gets or sets the Academic.
		/// </summary>
		/// <value>The Academic.</value>
		public bool Academic
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("Academic"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["Academic"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["Academic"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the LoginOption.
		/// </summary>
		/// <value>The LoginOption.</value>
		public bool LoginOption
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("LoginOption"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["LoginOption"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["LoginOption"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the AuthenticatedUserID.
		/// </summary>
		/// <value>The AuthenticatedUserID.</value>
		public string AuthenticatedUserID
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("AuthenticatedUserID"))
                        return (string.Empty);
                    string result = string.Empty;
                    try { result = dictionary["AuthenticatedUserID"]; } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["AuthenticatedUserID"] = value;
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the LoginUserID.
		/// </summary>
		/// <value>The LoginUserID.</value>
		public string LoginUserID
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("LoginUserID"))
                        return (string.Empty);
                    string result = string.Empty;
                    try { result = dictionary["LoginUserID"]; } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["LoginUserID"] = value;
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the LoginPassword.
		/// </summary>
		/// <value>The LoginPassword.</value>
		public string LoginPassword
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("LoginPassword"))
                        return (string.Empty);
                    string result = string.Empty;
                    // Uses a separate key and salt from Password, so the two ciphertexts cannot be
                    // swapped between keys; a decryption failure reads as empty.
                    try { result = this.CodeLockLoginPassword(dictionary["LoginPassword"], false); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    // Stored encrypted, with null or empty kept as an empty string.
                    dictionary["LoginPassword"] = this.CodeLockLoginPassword(value, true);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the LoginSavePassword.
		/// </summary>
		/// <value>The LoginSavePassword.</value>
		public bool LoginSavePassword
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("LoginSavePassword"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["LoginSavePassword"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["LoginSavePassword"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the LoginServer.
		/// </summary>
		/// <value>The LoginServer.</value>
		public string LoginServer
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("LoginServer"))
                        return (string.Empty);
                    string result = string.Empty;
                    try { result = dictionary["LoginServer"]; } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["LoginServer"] = value;
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the LoginPort.
		/// </summary>
		/// <value>The LoginPort.</value>
		public int LoginPort
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("LoginPort"))
                        return (443);
                    int result = 443;
                    try { result = int.Parse(dictionary["LoginPort"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["LoginPort"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the LoginUseSsl.
		/// </summary>
		/// <value>The LoginUseSsl.</value>
		public bool LoginUseSsl
		{
			get
			{
                try {
                    // The default depends on whether a login server was ever stored: true for a
                    // fresh file, false when LoginServer exists without LoginUseSsl.
                    if (!dictionary.ContainsKey("LoginUseSsl")) {
                        if (dictionary.ContainsKey("LoginServer"))
                            return (false);
                        return (true);
                    }
                    bool result = true;
                    try { result = bool.Parse(dictionary["LoginUseSsl"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["LoginUseSsl"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the SubLoginServer.
		/// </summary>
		/// <value>The SubLoginServer.</value>
		public string SubLoginServer
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("SubLoginServer"))
                        return (string.Empty);
                    string result = string.Empty;
                    try { result = dictionary["SubLoginServer"]; } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["SubLoginServer"] = value;
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the SubLoginPort.
		/// </summary>
		/// <value>The SubLoginPort.</value>
		public int SubLoginPort
		{
			get
			{
                try {
                    // Defaults to 443 when absent or unparsable.
                    if (!dictionary.ContainsKey("SubLoginPort"))
                        return (443);
                    int result = 443;
                    try { result = int.Parse(dictionary["SubLoginPort"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["SubLoginPort"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the SubLoginUseSsl.
		/// </summary>
		/// <value>The SubLoginUseSsl.</value>
		public bool SubLoginUseSsl
		{
			get
			{
                try {
                    // Unlike LoginUseSsl, the default here is always true, whatever SubLoginServer
                    // holds.
                    if (!dictionary.ContainsKey("SubLoginUseSsl"))
                        return (true);
                    bool result = true;
                    try { result = bool.Parse(dictionary["SubLoginUseSsl"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["SubLoginUseSsl"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the UsingSubServer.
		/// </summary>
		/// <value>The UsingSubServer.</value>
		public bool UsingSubServer
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("UsingSubServer"))
                        return (false);
                    bool result = false;
                    try { result = bool.Parse(dictionary["UsingSubServer"]); } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["UsingSubServer"] = value.ToString();
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the Server.
		/// </summary>
		/// <value>The Server.</value>
		public string Server
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("Server"))
                        return (string.Empty);
                    string result = string.Empty;
                    try { result = dictionary["Server"]; } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["Server"] = value;
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets or sets the SubServer.
		/// </summary>
		/// <value>The SubServer.</value>
		public string SubServer
		{
			get
			{
                try {
                    if (!dictionary.ContainsKey("SubServer"))
                        return (string.Empty);
                    string result = string.Empty;
                    try { result = dictionary["SubServer"]; } catch (System.Exception e) {}
                    return (result);
                } finally {
                    System.GC.KeepAlive(this);
                }
            }

			set
			{
                try {
                    dictionary["SubServer"] = value;
                } finally {
                    System.GC.KeepAlive(this);
                }
            }
		}

		/// <summary>
		/// Gets the path of the Sentinel LDK setting file.
		/// </summary>
		/// <value>The setting file path.</value>
		public static string HaspSettingFileName
		{
			get
			{
                // Per-user location of the Sentinel LDK client configuration that LoadHaspSetting
                // and SaveHaspSetting read and write.
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\SafeNet Sentinel\\Sentinel LDK\\hasp_104980.ini";
            }
		}
		/// <summary>
		/// Loads the settings from the default file.
		/// </summary>
		public void Load()
		{
			this.Load(path);
		}

		/// <summary>
		/// Loads the specified file name.
		/// </summary>
		/// <param name="filename">The file name.</param>
		public void Load(string filename)
		{
            try
            {
                XmlDocument document = new XmlDocument();
                // A null resolver keeps the loader from fetching external DTDs or entities named
                // in the file.
                document.XmlResolver = null;

                document.Load(filename);

                System.Xml.XmlElement element = document.DocumentElement;
                if (element != null)
                {
                    // Only direct children named "Value" with a non-empty Key attribute are taken;
                    // a later duplicate key overwrites an earlier one, and keys already in memory
                    // but absent from the file are kept.
                    foreach (var item in element.ChildNodes)
                    {
                        element = item as XmlElement;

                        if (element != null)
                        {
                            if (element.Name == "Value")
                            {
                                var key = element.GetAttribute("Key");

                                if (!string.IsNullOrEmpty(key))
                                    dictionary[key] = element.InnerText;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e) { }
        }

        /// <summary>
        /// Picks the launcher and its folder id in priority order: the dkOptimization flag first,
        /// then Electric, then Academic, and finally the standard executable with id 20.
        /// </summary>
        public unsafe void GetRebroExePath(bool dkOptimization, ref string exePath, int* fid)
        {
            if (dkOptimization)
            {
                exePath = Application.StartupPath + "\\Rebro-D.exe";
                *fid = 40;
            }
            else if (this.Electric)
            {
                exePath = Application.StartupPath + "\\Rebro-E.exe";
                *fid = 24;
            }
            else if (this.Academic)
            {
                exePath = Application.StartupPath + "\\Rebro-A.exe";
                *fid = 29;
            }
            else
            {
                exePath = Application.StartupPath + "\\Rebro.exe";
                *fid = 20;
            }
        }

        /// <summary>
		/// Reads the server address from the Sentinel LDK setting file.
		/// </summary>
		/// <param name="server">The server address.</param>
        public static bool LoadHaspSetting(ref string server)
        {
            // Cleared first so a missing file, a missing key or a read failure never leaves the
            // caller's old value in place.
            server = "";
            try {
                if (System.IO.File.Exists(Settings.HaspSettingFileName)) {
                    // Code page 932 is the Japanese Shift-JIS encoding, and it must match the
                    // encoding SaveHaspSetting writes with.
                    System.IO.StreamReader sr = new System.IO.StreamReader(Settings.HaspSettingFileName, System.Text.Encoding.GetEncoding(932));
                    string text = null;
                    while (true)
                    {
                        text = sr.ReadLine();
                        if (text == null)
                            break;
                        // Only the first matching line counts; the 11 characters of "serveraddr="
                        // are removed, so "serveraddr=host1" gives "host1".
                        if (text.StartsWith("serveraddr="))
                        {
                            server = text.Substring(11);
                            break;
                        }
                    }
                    sr.Close();
                }
            }
            catch (System.Exception e)
            {
                // Returns false only on a read error; a missing file still returns true with an
                // empty server.
                return false;
            }
            return true;
        }

        /// <summary>
		/// Writes the server address to the Sentinel LDK setting file.
		/// </summary>
		/// <param name="server">The server address.</param>
        public static bool SaveHaspSetting(string server)
        {
            try {
                // Overwrites the whole file, so any other settings in it are replaced by the lines
                // written here.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(Settings.HaspSettingFileName, false, System.Text.Encoding.GetEncoding(932));
                // Always writes broadcast search off; with an empty server no address line is
                // written at all.
                sw.WriteLine("broadcastsearch=0");
                if (!string.IsNullOrEmpty(server))
                {
                    sw.WriteLine("serveraddr=" + server);
                }
                sw.Close();
            }
            catch (System.Exception e)
            {
                return false;
            }
            return true;
        }

        /// <summary>
		/// Encrypts or decrypts the password.
		/// </summary>
		/// <param name="str">The text.</param>
        /// <param name="enc">true to encrypt, false to decrypt.</param>
        /// <returns>The encrypted or decrypted text.</returns>
		private string CodeLock(string str, bool enc)
		{
			// Null or empty text skips the crypto entirely and returns an empty string in both
			// directions.
			if (string.IsNullOrEmpty(str))
            {
                return ("");
            }

			byte[] data = Encoding.UTF8.GetBytes("SETTINGS_SALT_PLACEHOLDER");

			// The key and IV come from one fixed passphrase and salt through PBKDF2 with 1000
			// iterations, so every encryption of the same text gives the same output; changing
			// these constants makes saved passwords unreadable.
			Rfc2898DeriveBytes key = new Rfc2898DeriveBytes("SETTINGS_KEY_PLACEHOLDER", data);
			key.IterationCount = 1000;

			RijndaelManaged r = new RijndaelManaged();
			// Key bytes are read before the IV bytes from the same derive stream; reversing the
			// order changes both values. With the default 256-bit key and 128-bit block this takes
			// 32 bytes and then 16.
			r.Key = key.GetBytes(r.KeySize / 8);
			r.IV = key.GetBytes(r.BlockSize / 8);

            byte[] temp;
            ICryptoTransform transform;

            if (enc)
                temp = Encoding.UTF8.GetBytes(str);
            else
                temp = Convert.FromBase64String(str);

            if (enc)
                transform = r.CreateEncryptor();
            else
                transform = r.CreateDecryptor();

            string result;

			// Default CBC with PKCS7 padding; during decryption, a wrong key or altered data
			// throws a CryptographicException that the property getters turn into an empty string.
			byte[] output = transform.TransformFinalBlock(temp, 0, temp.Length);

            if (!enc)
                result =  Encoding.UTF8.GetString(output);
            else
                result = Convert.ToBase64String(output);

            return result;
		}

	    /// <summary>
		/// Encrypts or decrypts the login password.
		/// </summary>
		/// <param name="str">The text.</param>
        /// <param name="enc">true to encrypt, false to decrypt.</param>
        /// <returns>The encrypted or decrypted text.</returns>
		private string CodeLockLoginPassword(string str, bool enc)
		{
			// Null or empty text returns an empty string without running any crypto.
			if (string.IsNullOrEmpty(str))
            {
                return ("");
            }

			byte[] data = Encoding.UTF8.GetBytes("LOGIN_SALT_PLACEHOLDER");

			// Same scheme as CodeLock, but with its own passphrase and salt; changing them makes
			// stored login passwords unreadable.
			Rfc2898DeriveBytes key = new Rfc2898DeriveBytes("LOGIN_KEY_PLACEHOLDER", data);
			key.IterationCount = 1000;

			RijndaelManaged r = new RijndaelManaged();
			// The key must be derived before the IV, because both come from the same byte stream.
			r.Key = key.GetBytes(r.KeySize / 8);
			r.IV = key.GetBytes(r.BlockSize / 8);

            byte[] temp;
            ICryptoTransform transform;

            if (enc)
                temp = Encoding.UTF8.GetBytes(str);
            else
                temp = Convert.FromBase64String(str);

            if (enc)
                transform = r.CreateEncryptor();
            else
                transform = r.CreateDecryptor();

            string result;

			byte[] output = transform.TransformFinalBlock(temp, 0, temp.Length);

            if (!enc)
                result =  Encoding.UTF8.GetString(output);
            else
                result = Convert.ToBase64String(output);

            return result;
		}
    }
}
