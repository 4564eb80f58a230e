// The start: stands in for the phone's platform project. It runs the real App on a text screen
// and takes typed commands, one a line, until quit, the end of input, or the app is left.
using System;

namespace CreditCardReader.Phone
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var phone = new Phone(args.Length > 0 ? args[0] : "CreditCardReader.properties", Console.Out);
            Console.Write(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && phone.Run(line))
            {
                Console.Write(phone.Screen());
            }
        }
    }
}
