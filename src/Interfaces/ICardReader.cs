/*
 * Platform scanner hooks; BeginScan holds its callback only through a WeakReference, so the reader
 * alone never keeps the receiver alive.
 */
using System;

namespace CreditCardReader.Interfaces
{
    public interface ICardReader
    {
        void BeginScan(WeakReference<ICreditCardCallback> accountCallback);
        void EndScan();

        void Copy(string content);

        void Vibrate();
    }
}
