using UnityEngine;

namespace TelraTia.Extensions
{
	public static class FloatExtensions
	{
		public static bool ApproximatelyEqualsTo(this float self, float other, float marginOfErrorPercentage = 0.2f)
		{
			// Margin is relative to other, so comparing against 0 only matches exactly 0. With
			// 0.2, 10 accepts 8 to 12.
			var marginOfError = Mathf.Abs(other * marginOfErrorPercentage);
			return Mathf.Abs(self - other) <= marginOfError;
		}

		public static float RoundToDecimalPoint(this float self, int decimalPlaces) 
		{
			var tenPower = Mathf.Pow(10f, decimalPlaces);
			// With 2 places 1.2345 becomes round(123.45) / 100 = 1.23.
			var result = Mathf.Round(self * tenPower) / tenPower;
			return result;
		}

		//Round numbers above 0 to an int fast
		public static int FastRoundToInt(this float self, float roundingFactor = 0.5f) 
		{
			// Truncation rounds toward zero, so 2.6 gives 3 but -2.6 gives -2.
			return (int)(self + roundingFactor);
		}

		//Checks to see if a float is very close to the original value
		public static bool ApproximatelyEqualsTo(this float self, float other) 
		{
			const float marginOfError = float.Epsilon;
			return Mathf.Abs(self - other) <= marginOfError;
		}
	}
}
