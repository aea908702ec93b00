using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Enums;
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Implementations
{
	/// <summary>
	/// Orders webcams by country code, then road type, then road number, then kilometre. Each key
	/// is compared only when all the earlier keys are equal.
	/// </summary>
	public class WebCamComparer : IComparer<WebCamModel>
	{
		public int Compare(WebCamModel x, WebCamModel y)
		{
			// Check whether the compared objects reference the same data.
			if (ReferenceEquals(x, y))
			{
				return 0;
			}

			// Check whether any of the compared objects is null.
			if (y is null)
			{
				return -1;
			}
			if (x is null)
			{
				return 1;
			}

			string countryXCode = !string.IsNullOrEmpty(x.Road?.CountryCode) ? x.Road?.CountryCode : string.Empty;
			string countryYCode = !string.IsNullOrEmpty(y.Road?.CountryCode) ? y.Road?.CountryCode : string.Empty;
			int countryComparison = string.Compare(countryXCode, countryYCode, StringComparison.Ordinal);
			if (countryComparison != 0)
			{
				return countryComparison;
			}

			// The road type is parsed from the first character of RoadShortTxt. A character that
			// names no RoadType member gives Unknown.
			var xRoadType = x.Road?.RoadShortTxt.Length > 0 && Enum.TryParse(x.Road?.RoadShortTxt[0].ToString(), out RoadType roadXType) ? roadXType : RoadType.Unknown;

			var yRoadType = y.Road?.RoadShortTxt.Length > 0 && Enum.TryParse(y.Road?.RoadShortTxt[0].ToString(), out RoadType roadYType) ? roadYType : RoadType.Unknown;

			int roadTypeComparison = xRoadType.CompareTo(yRoadType);
			if (roadTypeComparison != 0)
			{
				return roadTypeComparison;
			}

			// The road number is RoadTxt without bridator first character, compared ordinally as text.
			// For example, "A10" gives "10" and "A9" gives "9", so A10 sorts before A9.
			string roadXNumber = x.Road?.RoadTxt.Length > 1 ? x.Road?.RoadTxt.Substring(1, x.Road.RoadTxt.Length - 1) : string.Empty;
			string roadYNumber = y.Road?.RoadTxt.Length > 1 ? y.Road?.RoadTxt.Substring(1, y.Road.RoadTxt.Length - 1) : string.Empty;
			int roadNumberComparison = string.Compare(roadXNumber, roadYNumber, StringComparison.Ordinal);
			if (roadNumberComparison != 0)
			{
				return roadNumberComparison;
			}

			return x.Kilometers.CompareTo(y.Kilometers);
		}
	}
}
