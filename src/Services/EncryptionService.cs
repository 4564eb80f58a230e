/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, passing ciphertext around
 * as Base64 text, and is registered with DependencyService so Settings can protect the PIN and
 * card history. Both directions derive the same 32-byte key from one constant passphrase and the
 * same salt field with 1000 iterations, so text encrypted on one call decrypts on any later call.
 * Empty input and any failure both come back as an empty string, so callers cannot tell them
 * apart.
 */
using System;
using System.Text;
using CreditCardReader.Interfaces;
using PCLCrypto;
using Xamarin.Forms;
using CreditCardReader.Services;

[assembly: Dependency(typeof(CreditCardReader.Services.EncryptionService))]

namespace CreditCardReader.Services
{
    public class EncryptionService : IEncryptionService
    {

        private byte[] salt = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        const string SYMMETRICKEY = "SYMMETRIC_KEY_PLACEHOLDER";

        public string Encrypt(string data)
        {
            return EncryptAes(data, salt);
        }

        public string Decrypt(string data)
        {
            return DecryptAes(data, salt);
        }

        /// <summary>
        /// Derives keyLengthInBytes bytes from password and salt over the given iterations; equal
        /// inputs always give equal output, which Decrypt relies on to rebuild the Encrypt key.
        /// </summary>
        private byte[] CreateDerivedKey(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000)
        {
            return NetFxCrypto.DeriveBytes.GetBytes(password, salt, iterations, keyLengthInBytes);
        }

        private string EncryptAes(string data, byte[] salt)
        {
            // Null or empty plaintext yields an empty string rather than ciphertext.
            if (string.IsNullOrEmpty(data)) return string.Empty;

            try
            {
                var derivedKey = CreateDerivedKey(SYMMETRICKEY, salt, 32, 1000);
                ICryptographicKey key = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7).CreateSymmetricKey(derivedKey);

                byte[] buffEncrypt = WinRTCrypto.CryptographicEngine.Encrypt(key, Encoding.UTF8.GetBytes(data), null);
                return Convert.ToBase64String(buffEncrypt);
            }
            catch { }

            // Reached only when encryption threw; the exception itself is discarded.
            return string.Empty;
        }

        private string DecryptAes(string data, byte[] salt)
        {
            if (string.IsNullOrEmpty(data)) return string.Empty;

            try
            {
                var derivedKey = CreateDerivedKey(SYMMETRICKEY, salt, 32, 1000);
                ICryptographicKey key = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7).CreateSymmetricKey(derivedKey);

                // Text that is not Base64 throws here and, like a failed decrypt, ends in the
                // empty result below.
                var bytes = Convert.FromBase64String(data);
                byte[] buffDecrypt = WinRTCrypto.CryptographicEngine.Decrypt(key, bytes, null);
                return Encoding.UTF8.GetString(buffDecrypt, 0, buffDecrypt.Length);
            }
            catch { }

            return string.Empty;
        }
    }
}
