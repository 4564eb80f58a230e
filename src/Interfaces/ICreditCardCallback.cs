/*
 * Receives one scanned account as five separate strings, from card number to description.
 */
namespace CreditCardReader.Interfaces
{
    public interface ICreditCardCallback
    {
        void OnAccountRecieved(string ccNumber, string name, string expDate, string iban, string desc);
    }
}
