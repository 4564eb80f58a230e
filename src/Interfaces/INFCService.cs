/*
 * Starts an NFC session from three strings and stops it again.
 */
namespace CreditCardReader.Interfaces
{
    public interface INFCService
    {
        void Start(string nfcData, string message, string cancel);
        void Stop();
    }
}
