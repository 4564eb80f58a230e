// Stand-in for the PCLCrypto package, which is not served here: only the members that
// Services/EncryptionService.cs calls, handing the work to System.Security.Cryptography
// (PBKDF2 key derivation, AES in CBC mode with PKCS7 padding).
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum SymmetricAlgorithm
    {
        AesCbcPkcs7,
    }

    public interface ICryptographicKey
    {
    }

    public static class NetFxCrypto
    {
        public static readonly DeriveBytes DeriveBytes = new DeriveBytes();
    }

    public static class WinRTCrypto
    {
        public static readonly SymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider = new SymmetricKeyAlgorithmProviderFactory();
        public static readonly CryptographicEngine CryptographicEngine = new CryptographicEngine();
    }

    public class DeriveBytes
    {
        /// <summary>
        /// PBKDF2 (HMAC-SHA1) of the password and salt.
        /// </summary>
        public byte[] GetBytes(string keyMaterial, byte[] salt, int iterations, int countBytes)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(keyMaterial, salt, iterations))
            {
                return pbkdf2.GetBytes(countBytes);
            }
        }
    }

    public class SymmetricKeyAlgorithmProviderFactory
    {
        public SymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm)
        {
            return new SymmetricKeyAlgorithmProvider();
        }
    }

    /// <summary>
    /// AES-CBC with PKCS7 padding, the only algorithm the app opens.
    /// </summary>
    public class SymmetricKeyAlgorithmProvider
    {
        public ICryptographicKey CreateSymmetricKey(byte[] keyMaterial)
        {
            return new AesKey(keyMaterial);
        }
    }

    public class CryptographicEngine
    {
        public byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv)
        {
            return ((AesKey)key).Transform(data, iv, true);
        }

        public byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv)
        {
            return ((AesKey)key).Transform(data, iv, false);
        }
    }

    internal class AesKey : ICryptographicKey
    {
        private readonly byte[] keyMaterial;

        public AesKey(byte[] keyMaterial)
        {
            this.keyMaterial = keyMaterial;
        }

        // A null IV means all zeros.
        public byte[] Transform(byte[] data, byte[] iv, bool encrypt)
        {
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                iv = iv ?? new byte[16];
                using (var transform = encrypt ? aes.CreateEncryptor(this.keyMaterial, iv) : aes.CreateDecryptor(this.keyMaterial, iv))
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
