/*
 * Stored card record whose four text fields round-trip through one '|'-separated line: ToString
 * writes Number, ExpDate, Name and Desc in that order, and the string constructor reads them back
 * by position.
 */
using System;

namespace CreditCardReader.Models
{
	public class Card
	{
		public string Number { get; set; }
		/// <summary>
		/// Shows XXXX plus the last four characters, and numbers of four or fewer characters whole:
		/// "1234567890" gives XXXX7890 and "12" gives XXXX12, while null or empty gives an empty
		/// string.
		/// </summary>
		public string MaskedNumber
		{
			get
			{
				if (!string.IsNullOrEmpty(Number))
				{
					string lastDigits = Number.Length > 4 ? Number.Substring(Number.Length - 4, 4) : Number;
					return $"XXXX{lastDigits}";
				}
				return string.Empty;
			}
		}
		public string ExpDate { get; set; }

		public string Name { get; set; }
		public string Desc { get; set; }

		public Card()
		{
			Number = string.Empty;
			ExpDate = string.Empty;
			Name = string.Empty;
			Desc = string.Empty;
		}

		/// <summary>
		/// Expects at least four segments in ToString's order; fewer throw
		/// IndexOutOfRangeException, extra ones are ignored, and null input throws on Split.
		/// </summary>
		public Card(string cardData)
		{
			var segments = cardData.Split('|');
			Number = segments[0];
			ExpDate = segments[1];
			Name = segments[2];
			Desc = segments[3];
		}

		public override string ToString()
		{
			return $"{Number}|{ExpDate}|{Name}|{Desc}";
		}

	}
}
