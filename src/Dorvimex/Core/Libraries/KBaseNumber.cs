/*
 * Stores an integer as a list of digits in a chosen base, least significant digit first, with a
 * digit count that sets where arithmetic wraps. A number is built from an int or as zeros of a
 * given length. It can be added and complemented digit by digit with wraparound, randomized,
 * parsed from and printed with a character alphabet, and converted back to an int.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Core.Libraries
{
	public class KBaseNumber
	{
		private const string DEFAULT_DISPLAY_64_STRING = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890+/";

		/// <summary>
		/// realData[0] is the least significant digit; length normally equals realData.Count.
		/// </summary>
		public List<int> realData = new List<int> ();
		public int kBase = 2;
		public int length = 1;
		public string displayStr = string.Empty;

		public KBaseNumber (int kBase, string displayStr = "", int initB10Value = 0)
		{
			this.kBase = MathExtension.MiddleOfThree (2, kBase, 64);

			// The alphabet needs one character per digit value, so a shorter or empty one falls
			// back to the 64-character default.
			if (displayStr == string.Empty || displayStr.Length < this.kBase) {
				this.displayStr = KBaseNumber.DEFAULT_DISPLAY_64_STRING;
			} else {
				this.displayStr = displayStr;
			}

			int B10Value = initB10Value;

			// Converts by repeated division, lowest digit first: 300 in base 16 gives [12, 2, 1],
			// printed BCM with the default alphabet. Zero still yields one digit.
			while (true) {
				int rest = B10Value % this.kBase;
				B10Value /= this.kBase;

				realData.Add (rest);

				if (B10Value <= 0) {
					break;
				}
			}

			length = realData.Count;
		}

		public KBaseNumber(int kBase, int length, string displayStr = "")
		{
			initAll (kBase, length, displayStr);
		}

		private void initAll (int kBase, int length, string displayStr = "")
		{
			this.kBase = MathExtension.MiddleOfThree (2, kBase, 64);
            
			if (displayStr == string.Empty || displayStr.Length < this.kBase) {
				this.displayStr = KBaseNumber.DEFAULT_DISPLAY_64_STRING;
			} else {
				this.displayStr = displayStr;
			}

			// length is at least 1, and realData gets that many digits.
			this.length = Math.Max (length, 1);

			realData = new List<int> (this.length);
			for (int i = 0; i < this.length; i++) {
				realData.Add (0);
			}
		}

		public KBaseNumber plus (KBaseNumber other)
		{
			if (this.kBase != other.kBase) {
				return null;
			}

			KBaseNumber result = new KBaseNumber (this.kBase, this.length, this.displayStr);

			int newDigit = 0;

			// The carry out of the top digit is discarded, so the sum wraps at kBase^length: in
			// base 10 with two digits, 95 + 07 gives 02. Digits of other beyond this length are
			// ignored.
			for (int i = 0; i < this.length; i++) {
				int val;

				//1+0 = 01
				//9+9 = 81
				//9+4+1  = d1

				if (i < other.realData.Count) {
					val = this.realData [i] + other.realData [i] + newDigit;

				} else {
					val = this.realData [i] + newDigit;
				}

				result.realData [i] = val % this.kBase;
				newDigit = val / this.kBase;
			}

			return result;
		}

		public KBaseNumber getPlusInverse ()
		{
			KBaseNumber result = new KBaseNumber (this.kBase, this.length, this.displayStr);

			if (this.realData.Count > 0) {
				for (int i = 0; i < this.realData.Count; i++) {
					// Complements each digit and then adds 1, so x.plus(x.getPlusInverse()) wraps
					// to zero. In base 10, 03 becomes 96, then 97, and 03 + 97 = 100 wraps to 00.
					result.realData [i] = this.kBase - 1 - this.realData [i];
				}
			
				//real data at least have 1 element
				for (int i = 0; i < result.realData.Count; i++) {
					result.realData [i]++;
					if (result.realData [i] < this.kBase) {
						break;
					}
					result.realData [i] = 0;
				}
			}

			return result;
		}

		public void randomAllValus (bool nonZero = true)
		{
			int counter = 0;
			for (int i = 0; i < this.realData.Count; i++) {
				this.realData [i] = RandomGenerator.Instance.Next (0, this.kBase);
				counter += this.realData [i];
			}

			// If every digit came out zero, the lowest digit is redrawn from 1 to kBase-1.
			if (nonZero && counter == 0) {
				this.realData [0] = RandomGenerator.Instance.Next (1, this.kBase);
			}
		}

		public override string ToString ()
		{
			System.Text.StringBuilder strResult = new System.Text.StringBuilder ();

			for (int i = this.realData.Count - 1; i >= 0; i--) {
				strResult.Append (this.displayStr [this.realData [i]]);
			}

			return strResult.ToString ();
		}

		public string ToIntString ()
		{
			if (this.realData.Count > 0) {
				// Joins the digits in storage order, lowest first: [12, 2, 1] gives "12,2,1".
				return this.realData.Select (a => a.ToString ()).Aggregate ((a, b) => a + "," + b);
			} else {
				return string.Empty;
			}
		}

		public void parseString (string str)
		{
			string hereStr = str.Trim ();
			this.realData = new List<int> ();

			// Reads the text from its last character so realData stays lowest-first. Characters
			// missing from the alphabet are skipped, and empty text leaves no digits and a length
			// of 0.
			for (int i = hereStr.Length - 1; i >= 0; i--) {

				//the character could be recognized

				if (this.displayStr.Contains (hereStr [i])) {
					int val = this.displayStr.IndexOf (hereStr [i]);
					this.realData.Add (val);
				}
			}

			this.length = this.realData.Count;
		}

		public int getIntValue ()
		{
			int result = 0;

			try {
				// Horner evaluation from the most significant digit; any exception during the sum
				// returns int.MaxValue.
				for (int i = this.realData.Count - 1; i >= 0; i--) {
					result *= this.kBase;
					result += this.realData [i];
				}
			} catch (Exception ex) {
				return int.MaxValue;
			}

			return result;
		}

		public void setValue (int initB10Value, bool allowOverFlow = false)
		{
			//überschreibt alle existierende Variable

			int B10Value = initB10Value;
			int i = 0;

			for (int j = 0; j < realData.Count; j++) {
				realData [j] = 0;
			}

			while (true) {
				int rest = B10Value % this.kBase;
				B10Value /= this.kBase;

				// Digits beyond length are dropped unless allowOverFlow appends them. In base 10
				// with length 2, setValue(345) stores 45, or 345 with length 3 when overflow is
				// allowed.
				if (i < this.length) {
					realData [i] = rest;
				} else if (allowOverFlow) {
					realData.Add (rest);
				}

				i++;
				if (B10Value <= 0) {
					break;
				}
			}

			this.length = realData.Count;
		}
	}
}
