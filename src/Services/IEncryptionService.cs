/*
 * String-to-string encryption contract that Settings looks up through DependencyService.
 */
namespace CreditCardReader.Services
{
    public interface IEncryptionService
    {
        string Encrypt(string data);

        string Decrypt(string data);

    }
}
