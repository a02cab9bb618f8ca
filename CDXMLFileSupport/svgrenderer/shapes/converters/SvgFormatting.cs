using System;

namespace CDXMLFileSupport.svgrenderer.shapes.converters
{
	/// <summary>
	/// Formats numbers for SVG attribute text.
	/// </summary>
	public class SvgFormatting
	{
		//
		// Number of digits to be shown cafter the dot.
		//
		private static readonly int COORDINATE_PRECISION = 2;
		/// <summary>
		/// "0.##" drops trailing zeros: 4.50 gives "4.5" and 3.00 gives "3". Decimal.Round rounds
		/// halves to even, so 2.345 gives "2.34". new decimal throws OverflowException for NaN,
		/// infinity or magnitudes beyond decimal's range.
		/// </summary>
		private static readonly string FORMAT_PROVIDER = "0.##";

		/// <summary> Round of coordinate
		/// </summary>
		/// <param name="coordinate">
		/// </param>
		public static string FormatCoordinate(double coordinate)
		{
			//
			// Format with rounding to COORDINATE_PRECISION digits after the dot.
			// Example: 4.777805807143555 ==> 4.78
			//
			return Decimal.Round(new decimal(coordinate), COORDINATE_PRECISION).ToString(FORMAT_PROVIDER);
		}
	}
}
