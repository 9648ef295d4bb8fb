/*
 * Persists player data in PlayerPrefs as encrypted XML. Each save serialises an object with
 * XmlSerializer, encrypts the UTF-8 text with Rijndael in CBC mode using a key derived from fixed
 * constants, and stores it Base64-encoded under a fixed key or a per-tournament key. Each load
 * reverses these steps and returns a new default object when the key is absent. The player
 * definition is loaded once and cached, so SavePlayerDefinition writes back whatever callers
 * changed on that shared instance.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public static class PreferencesManager
{
    /// <summary>
    /// The first access reads PlayerPrefs; later accesses return the same instance, so edits made
    /// through it are stored only when SavePlayerDefinition runs.
    /// </summary>
    public static PlayerDefinition PlayerDefinition
    {
        get
        {
            if (playerDefinition == null)
            {
                playerDefinition = LoadPlayerDefinition();
            }
            return playerDefinition;
        }
    }

    private static PlayerDefinition playerDefinition;
    /// <summary>
    /// Encrypt and Decrypt both use these three values; once they change, values stored with the
    /// old ones can no longer be read back.
    /// </summary>
    private static readonly string PasswordHash = "PASSWORD_PLACEHOLDER";
    private static readonly string SaltKey = "SALT_PLACEHOLDER";
    private static readonly string VIKey = "IV_PLACEHOLDER16";

    public static void SavePlayerDefinition()
    {
        // Reading the property first ensures a definition, loaded or default, exists before it is
        // serialised.
        PlayerDefinition playerDefinition = PlayerDefinition;
        XmlSerializer serializer = new XmlSerializer(typeof (PlayerDefinition));
        StringWriter writer = new StringWriter();
        serializer.Serialize(writer, playerDefinition);
        PlayerPrefs.SetString("PlayerDefinition", Encrypt(writer.ToString()));
    }

    public static PlayerDefinition LoadPlayerDefinition()
    {
        string xml = PlayerPrefs.GetString("PlayerDefinition", string.Empty);
        // A missing key yields a default object without calling Decrypt.
        if (xml == string.Empty)
        {
            return new PlayerDefinition();
        }
        xml = Decrypt(xml);
        XmlSerializer serializer = new XmlSerializer(typeof (PlayerDefinition));
        return serializer.Deserialize(new StringReader(xml)) as PlayerDefinition;
    }

    public static void SaveMultiplayerTournamentProgress(MultiplayerTournamentProgress tournament)
    {
        XmlSerializer serializer = new XmlSerializer(typeof (MultiplayerTournamentProgress));
        StringWriter writer = new StringWriter();
        serializer.Serialize(writer, tournament);
        // The key includes the tournament id, for example "Tournament5"; id 0 is the slot
        // LoadMultiplayerOverallTournamentProgress reads.
        PlayerPrefs.SetString("Tournament" + tournament.tournamentId, Encrypt(writer.ToString()));
    }

    public static void SaveSingleplayerOverallProgress(MultiplayerTournamentProgress tournament)
    {
        XmlSerializer serializer = new XmlSerializer(typeof (MultiplayerTournamentProgress));
        StringWriter writer = new StringWriter();
        serializer.Serialize(writer, tournament);
        PlayerPrefs.SetString("Singleplayer", Encrypt(writer.ToString()));
    }

    public static MultiplayerTournamentProgress LoadMultiplayerTournamentProgress(int tournamentId)
    {
        string xml = PlayerPrefs.GetString("Tournament" + tournamentId, string.Empty);
        if (xml == string.Empty)
        {
            return new MultiplayerTournamentProgress(tournamentId);
        }
        xml = Decrypt(xml);
        XmlSerializer serializer = new XmlSerializer(typeof (MultiplayerTournamentProgress));
        return serializer.Deserialize(new StringReader(xml)) as MultiplayerTournamentProgress;
    }

    public static MultiplayerTournamentProgress LoadMultiplayerOverallTournamentProgress()
    {
        // Reads the same slot as LoadMultiplayerTournamentProgress(0), so the overall record is
        // stored like a tournament with id 0.
        string xml = PlayerPrefs.GetString("Tournament"+0, string.Empty);
        if (xml == string.Empty)
        {
            return new MultiplayerTournamentProgress(0);
        }
        xml = Decrypt(xml);
        XmlSerializer serializer = new XmlSerializer(typeof (MultiplayerTournamentProgress));
        return serializer.Deserialize(new StringReader(xml)) as MultiplayerTournamentProgress;
    }

    public static MultiplayerTournamentProgress LoadSingleplayerOverallProgress()
    {
        string xml = PlayerPrefs.GetString("Singleplayer", string.Empty);
        if (xml == string.Empty)
        {
            // Unlike the tournament loaders, a missing record is built with the parameterless
            // constructor.
            return new MultiplayerTournamentProgress();
        }
        xml = Decrypt(xml);
        XmlSerializer serializer = new XmlSerializer(typeof (MultiplayerTournamentProgress));
        return serializer.Deserialize(new StringReader(xml)) as MultiplayerTournamentProgress;
    }


    public static AchievementState LoadLastAchievementState()
    {
        string xml = PlayerPrefs.GetString("Achievements", string.Empty);

        if (xml == string.Empty)
        {
            return new AchievementState();
        }
        xml = Decrypt(xml);
        XmlSerializer serializer = new XmlSerializer(typeof (AchievementState));
        return serializer.Deserialize(new StringReader(xml)) as AchievementState;
    }

    public static void SaveLastAchievementState(AchievementState state)
    {
        XmlSerializer serializer = new XmlSerializer(typeof (AchievementState));
        StringWriter writer = new StringWriter();
        serializer.Serialize(writer, state);
        PlayerPrefs.SetString("Achievements", Encrypt(writer.ToString()));
    }

    public static string Encrypt(string plainText)
    {
        byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        //Derive bytes for doing the encryption
        byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256/8);

        // Zero padding fills the last 16-byte block with 0 bytes. For example, 20 bytes of text
        // become 32 bytes of ciphertext and a 44-character Base64 string. The key is 32 bytes
        // taken from PBKDF2 over the password and salt, and the IV string must encode to exactly
        // 16 ASCII bytes.
        RijndaelManaged symmetricKey = new RijndaelManaged {Mode = CipherMode.CBC, Padding = PaddingMode.Zeros};

        ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

        byte[] cipherTextBytes;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                cryptoStream.FlushFinalBlock();

                // The buffer is copied after FlushFinalBlock, so it includes the final padded
                // block.
                cipherTextBytes = memoryStream.ToArray();

                cryptoStream.Close();
            }
            memoryStream.Close();
        }
        return System.Convert.ToBase64String(cipherTextBytes);
    }

    public static string Decrypt(string encryptedText)
    {
        byte[] cipherTextBytes = System.Convert.FromBase64String(encryptedText);
        byte[] keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256/8);
        // No padding mode is set because zero padding cannot be recognised and removed on
        // decryption. The zeros are stripped later by TrimEnd, which also removes any NUL
        // characters the original text ended with.
        RijndaelManaged symmetricKey = new RijndaelManaged {Mode = CipherMode.CBC, Padding = PaddingMode.None};

        ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            {
                // The decrypted bytes are never more than the ciphertext bytes, so a buffer of
                // that length is large enough.
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                memoryStream.Close();
                cryptoStream.Close();

                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
            }
        }
    }
}
