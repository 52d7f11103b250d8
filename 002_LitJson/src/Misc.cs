/*
 * Static helpers for time conversion and relative-time text, string and path handling, byte arrays
 * and MD5 hashing, price and money formatting, and camera aspect and field-of-view adjustment.
 * Most methods stand alone, but the path helpers build on each other: PathByDeletingLastComponent
 * calls PathCombine, and PathByReplacingLastComponentWith calls GetLastPathComponent. Scale,
 * ExtremeScale and the standardizing methods all measure against the shared standardCameraAspect.
 * StandarizeCameraWithConstantHorFOV chains the two FOV formulas and then offsets the vanishing
 * point. Relative-time and ordinal text comes from localized lookups through HNStrings and
 * LanguageStrategyManager.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Linq;


public static class Misc
{
	/// <summary>
	/// Maps each of the four recognised entities to its character. Every key begins with '&amp;'
	/// and none is a prefix of another, so the order UnescapeHtmlEntities tries them in does not
	/// change the result. Any other entity passes through as written.
	/// </summary>
	private static Dictionary<string, char> HTML_ENTITIES_UNESCAPE = new Dictionary<string, char>
	{
		{"&amp;", '&'},
		{"&quot;", '\"'},
		{"&lt;", '<'},
		{"&gt;", '>'}
	};
	
	/// <summary>
	/// Portrait width-to-height ratio (2:3, about 0.667) that Scale, ExtremeScale and the
	/// standardizing methods measure against. It is public and writable, so changing it shifts all
	/// of their results.
	/// </summary>
	public static float standardCameraAspect=2f/3f;
	/// <summary>
	/// Taller 9:16 ratio (0.5625); within this class only ExtremeScale reads it.
	/// </summary>
	public static float extremeCameraAspect=9f/16f;

		
	/// <summary>
	/// Local wall-clock time to the millisecond, followed by the UTC offset, so the string carries
	/// its own time zone.
	/// </summary>
	public static string ClientTimeNow()
	{
		return string.Format ("{0:yyyy-MM-dd HH:mm:ss.fff zzz}", System.DateTime.Now);
	}
		

	/// <summary>
	/// Converts the input to UTC before subtracting the epoch, so a local time and its UTC
	/// equivalent give the same seconds; fractional seconds stay in the double.
	/// </summary>
	public static double UnixEpoch(System.DateTime localDateTime) 
	{
			return (localDateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	/// <summary>
	/// Adds the seconds to 1970-01-01 00:00; the result's Kind is Unspecified, not Utc.
	/// </summary>
	public static DateTime EpochToUniversalTime(this double epoch)
	{
		DateTime time = new DateTime(1970,1,1,0,0,0,0);
		time = time.AddSeconds(epoch);
		return time;
	}

	/// <summary>
	/// Positive when secondDateTime is the later one; the two values are subtracted as stored, with
	/// no kind conversion.
	/// </summary>
	public static double TimeIntervalBetween(DateTime firstDateTime, DateTime secondDateTime)
	{
		return (secondDateTime - firstDateTime).TotalSeconds;
	}	

	/// <summary>
	/// Anything that does not decode to a Hashtable, a missing key, or a null value gives an empty
	/// string; any other value is returned through its ToString.
	/// </summary>
	public static string GetKeyValueFromAJsonString (string json,string key)
	{
		Hashtable mainHT = MiniJSON.JsonDecode(json) as Hashtable; 
		if(mainHT == null || false == mainHT.ContainsKey(key) || mainHT[key] == null)
			return string.Empty;
		return mainHT[key].ToString();
	}

	/// <summary>
	/// Picks the largest whole unit of fromDateTime minus targetDateTime: years of 365 days above
	/// 365 days, months of 30 days above 30, then days, hours, minutes and seconds, using the
	/// singular string when the count is 1. For example, 400 days gives floor(400/365)=1 and the
	/// singular year string, 800 days gives 2 years, and 45 days gives 1 month.
	/// </summary>
	public static string SubtractDateTime(DateTime fromDateTime, DateTime targetDateTime)
	{
		TimeSpan timeSpan = fromDateTime.Subtract (targetDateTime);
		int days = timeSpan.Days;
		if (days > 0)
		{
			if (days > 365)
			{
				int year = (int)Math.Floor (days / 365.0);
				if (year > 1)
				{
					return string.Format(HNStrings.Get(HNString.YEARS_AGO), year);
				}
				else
				{
					return HNStrings.Get(HNString.YEAR_AGO);
				}
			}
			else if (days > 30)
			{
				int month = (int)Math.Floor (days / 30.0);
				if (month > 1)
				{
					return string.Format(HNStrings.Get(HNString.MONTHS_AGO), month);
				}
				else
				{
					return HNStrings.Get(HNString.MONTH_AGO);
				}
			}
			else
			{
				if (days > 1)
				{
					return string.Format(HNStrings.Get(HNString.DAYS_AGO), days);
				}
				else 
				{
					return HNStrings.Get(HNString.DAY_AGO);
				}
			}
		}
		else 
		{
			// Days is 0 or negative here; Hours and Minutes are remainders within the day, so a
			// span of 2h 30m shows as 2 hours.
			int hour = timeSpan.Hours;
			if (hour > 0)
			{
				if (hour > 1)
				{
					return string.Format(HNStrings.Get(HNString.HOURS_AGO), hour);
				}
				else
				{
					return HNStrings.Get(HNString.HOUR_AGO);
				}
			}
			else
			{
				int minute = timeSpan.Minutes;
				if (minute > 0)
				{
					if (minute > 1)
					{
						return string.Format(HNStrings.Get(HNString.MINUTES_AGO), minute);
					}
					else
					{
						return HNStrings.Get(HNString.MINUTE_AGO);
					}
				}
				else 
				{
					// Under a minute. A count of 0 or 1, or a negative span whose components are
					// all below zero, takes the singular string.
					int second = timeSpan.Seconds;
					if (second > 1)
					{
						return string.Format(HNStrings.Get(HNString.SECONDS_AGO), second);
					}
					else
					{
						return HNStrings.Get(HNString.SECOND_AGO);
					}
				}
			}
		}
	}

	/// <summary>
	/// Uppercases only the first character and leaves the rest untouched, so 'hELLO' becomes
	/// 'HELLO'; the empty string comes back empty.
	/// </summary>
	public static string ToTitleCase(this string str)
	{
		if (str.Length == 0)
		{
			return string.Empty;
		}
		else if (str.Length == 1)
		{
			return str.ToUpper();
		}
		string head = str.Substring(0, 1);
		string tail = str.Substring(1, str.Length - 1);
		return head.ToUpper() + tail;
	}

	public static string DashToUnderscore(string str)
	{
		if (str == null)
		{
			return null;
		}
		return str.Replace('-', '_');
	}

	public static string UnescapeHtmlEntities(string str)
	{
		if (str == null)
		{
			return null;
		}
		StringBuilder result = new StringBuilder();
		
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i] != '&')
			{
				result.Append(str[i]);
				continue;
			}
			bool bEntityFound = false;
			// At each '&' the keys are tried in place. On a match, i jumps to the entity's last
			// character so the loop's increment lands just after it. Decoded text is never
			// rescanned, so 'a&amp;lt;' becomes 'a&lt;', not 'a<'.
			foreach (string key in HTML_ENTITIES_UNESCAPE.Keys)
			{
				if (i + key.Length <= str.Length && key == str.Substring(i, key.Length))
				{
					bEntityFound = true;
					result.Append(HTML_ENTITIES_UNESCAPE[key]);
					i += key.Length - 1;
					break;
				}
			}
			if (!bEntityFound)
			{
				result.Append(str[i]);
			}
		}
		
		return result.ToString();
	}

	/// <summary>
	/// Takes the span from the first digit to the last and converts it with Convert.ToSingle under
	/// the current culture, so '$4.99 USD' gives '4.99' and then 4.99. Whatever sits between those
	/// digits, such as separators, is passed along too. Null gives 0.
	/// </summary>
	public static float PriceStringToNumber(string str)
	{
		if (str == null)
		{
			return 0.0f;
		}
		int begin = 0;
		int end = 0;
		bool numFound = false;
		for (int i = 0; i < str.Length; i++)
		{
			if (Char.IsNumber(str[i]))
			{
				end = i;
				if (!numFound)
				{
					begin = i;
					numFound = true;
				}
			}
		}
		// With no digit at all, begin and end stay 0, and the single character at index 0 is what
		// gets converted.
		return Convert.ToSingle(str.Substring(begin, end - begin + 1));
	}

	/// <summary>
	/// Each pair of hex characters becomes one byte, so '0aFF' gives {0x0A, 0xFF}. Null, an odd
	/// length, or any pair that byte.Parse rejects gives null rather than a partial array.
	/// </summary>
	public static byte[] HexStringToBytes(string hex)
	{
		if (hex == null || hex.Length % 2 == 1)
			return null;

		int len = hex.Length / 2;
		byte[] bytes = new byte[len];
		for (int i = 0; i < hex.Length / 2; i++)
		{
			try
			{
				bytes[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
			}
			catch (Exception ignore)
			{
				ignore.ToString();
				return null;
			}
		}
		return bytes;
	}

	/// <summary>
	/// Takes the text after the last Path.DirectorySeparatorChar. On a '/' platform,
	/// 'dir/file.tar.gz' gives 'file.tar.gz', or 'file' without extension, because the split keeps
	/// the text before the first dot. A trailing separator gives the empty string, and a path with
	/// no separator is used whole.
	/// </summary>
	public static string GetLastPathComponent(string path, bool withExtension)
	{
		string pathName = path;
		int lastSaprator = path.LastIndexOf(Path.DirectorySeparatorChar);
		if (lastSaprator >= 0)
		{
			if (lastSaprator == path.Length - 1)
			{
				// if saprator is the last character, treate it as ""
				lastSaprator = path.LastIndexOf(Path.DirectorySeparatorChar);
				pathName = path.Substring(lastSaprator + 1);
			}
			else
			{
				pathName = path.Substring(lastSaprator + 1);
			}
		}
		if (withExtension)
		{
			return pathName;
		}
		else
		{
			return pathName.Split(new char[] { '.' })[0];
		}
	}

	/// <summary>
	/// Splits on the separator, blanks the last component and recombines: '/a/b/c' becomes ['/',
	/// 'a', 'b', ''] and then '/a/b', since Path.Combine with an empty right part returns the left
	/// part unchanged. A leading empty element from an absolute path becomes the separator so the
	/// root survives, and a path without a separator is returned as is.
	/// </summary>
	public static String PathByDeletingLastComponent(String path)
	{
		String[] pathArray = path.Split(new char[] { Path.DirectorySeparatorChar });
		if (pathArray.Length > 1)
		{
			if (pathArray[0] == String.Empty)
			{
				pathArray[0] = Path.DirectorySeparatorChar.ToString();
			}
			pathArray[pathArray.Length - 1] = String.Empty;
			return PathCombine(pathArray);
		}
		return pathArray[0];
	}

	/// <summary>
	/// Cuts as many trailing characters as the current last component has and appends the new one,
	/// so 'a/b.txt' with 'c.png' gives 'a/c.png'. With a trailing separator the current component
	/// is empty, and the new one is simply appended.
	/// </summary>
	public static String PathByReplacingLastComponentWith(String path, string lastPathComponent)
	{
		string curLastPathComponent = GetLastPathComponent(path, true);
		string ret = path.Substring(0, path.Length - curLastPathComponent.Length) + lastPathComponent;
		return ret;
	}

	/// <summary>
	/// Folds the components left to right through Path.Combine. Fewer than two components give
	/// null, not the single component, so PathByDeletingLastComponent calls it only when it has two
	/// or more.
	/// </summary>
	public static string PathCombine(params string[] components)
	{
		if (components == null || components.Length <= 1)
		{
			return null;
		}
		string ret = components[0];
		for (int i = 1; i < components.Length; i ++)
		{
			ret = Path.Combine(ret, components[i]);
		}
		return ret;
	}

	/// <summary>
	/// Swaps from both ends toward the middle in place and returns the same array, so the caller's
	/// array is changed; with an odd length the middle byte stays put.
	/// </summary>
	public static byte[] ReverseBytes(byte[] inArray)
	{
		byte temp;
		int highIndex = inArray.Length - 1;
		for (int i = 0; i < inArray.Length / 2; i++)
		{
			temp = inArray[i];
			inArray[i] = inArray[highIndex];
			inArray[highIndex] = temp;
			highIndex--;
		}
		return inArray;
	}

	/// <summary>
	/// The first pass totals the lengths to size the result; the second copies each array in turn
	/// at the running offset.
	/// </summary>
	public static byte[] CombineBytesArrays(params byte[][] arrays)
	{
		long bytesCount = 0;
		foreach (byte[] array in arrays)
		{
			bytesCount += array.Length;
		}
		byte[] ret = new byte[bytesCount];
		int curPos = 0;
		foreach (byte[] array in arrays)
		{
			System.Buffer.BlockCopy(array, 0, ret, curPos, array.Length);
			curPos += array.Length;
		}
		return ret;
	}

	/// <summary>
	/// Array.Copy throws when index plus length runs past the end of data.
	/// </summary>
	public static T[] SubArray<T>(T[] data, int index, int length)
	{
		T[] result = new T[length];
		Array.Copy(data, index, result, 0, length);
		return result;
	}
	
	/// <summary>
	/// MD5 over the UTF-8 bytes of the string, always 16 bytes.
	/// </summary>
	public static byte[] GetHash(string inputString)
	{
		HashAlgorithm algorithm = MD5.Create();
		return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
	}
	
	/// <summary>
	/// Two uppercase hex digits per byte, so the result is always 32 characters.
	/// </summary>
	public static string GetHashString(string inputString)
	{
		StringBuilder sb = new StringBuilder();
		foreach (byte b in GetHash(inputString))
			sb.Append(b.ToString("X2"));

		return sb.ToString();
	}
	
	/// <summary>
	/// Gets the connection type string.
	/// return:
	///		3G_or_Edge
	///		Wifi
	/// 	No_Connection
	/// </summary>
	/// <returns>
	/// The connection type string.
	/// </returns>
	public static string GetConnectionTypeString()
	{
		switch(Application.internetReachability)
		{
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			return "3G_or_Edge";
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			return "Wifi";
		default:
			return "No_Connection";
		}
	}
	
	/*
		Returns the ratio of the given camera's aspect to the standard camera aspect.
		A missing camera gives 1.
	*/
	public static float Scale(Camera camera)
	{
		if (camera == null)
		{
			return 1.0f;
		}
		// A 9:16 camera (0.5625) gives 0.5625 / 0.667 = 0.84375; a 2:3 camera gives 1.
		return camera.aspect / standardCameraAspect;
			
	}
	
	
	public static float ExtremeScale()
	{
		// The Scale a 9:16 camera would get, 0.84375, computed without any camera.
		return Misc.extremeCameraAspect / Misc.standardCameraAspect;
	}
	
	/*
		Compute the maintained horizontal camera FOV of the new camera.  This method assumes
		the current camera has vertical FOV.  We use tan component to compute the horizontal FOV.
	*/
	public static double CalculateCameraHorFOV(float cameraAspect, float verFOV)
	{
		// Worked example: 60 degrees vertical at aspect 2/3 gives tan(30°)=0.577, times 0.667 =
		// 0.385, atan 21.05°, doubled to about 42.1° horizontal.
		return 2 * Math.Atan(Mathf.Tan(verFOV * Mathf.Deg2Rad / 2) * cameraAspect)
					* Mathf.Rad2Deg;
	}
	
	/*
		Compute the maintained vertical camera FOV of the new camera. This method assumes the 
		current camera has horizontal FOV. We use tan component to compute the vertical FOV. 
	*/
	public static double CalculateCameraVerFOV(float cameraAspect, float horFOV)
	{
		// Inverse of the horizontal formula: 42.1° horizontal at aspect 0.5625 gives
		// tan(21.05°)=0.385, divided by 0.5625 = 0.684, atan 34.4°, doubled to about 68.8°
		// vertical.
		return 2 * Math.Atan(Mathf.Tan(horFOV * Mathf.Deg2Rad / 2) / cameraAspect)
					* Mathf.Rad2Deg;
	}
	
	/*
		Keeps the horizontal FOV of the standard camera, using the camera's current FOV.
	*/
	public static float StandarizeCameraWithConstantHorFOV(Camera camera)
	{
		return StandarizeCameraWithConstantHorFOV(camera, camera.fieldOfView);
	}
	
	/*
		Keeps the horizontal FOV that the standard camera has with the given FOV, and offsets
		the vanishing point by the change in height at the near clip plane.
	*/
	public static float StandarizeCameraWithConstantHorFOV(Camera camera, float FOV)
	{
		float originalFOV = FOV;
		// Resets first so the projection again follows fieldOfView and aspect instead of any
		// custom matrix set earlier.
		camera.ResetProjectionMatrix();
		float horFOV = (float)CalculateCameraHorFOV(standardCameraAspect, FOV);
		camera.fieldOfView = (float)CalculateCameraVerFOV(camera.aspect, horFOV);
		// Difference of half-heights at the near plane between the old and new FOV. Continuing the
		// 60° example on a 9:16 camera, tan(30°) - tan(34.4°) = 0.577 - 0.684, so deltaY is about
		// -0.107 times nearClipPlane. It is negative whenever the new FOV is wider.
		float deltaY = camera.nearClipPlane * (Mathf.Tan(originalFOV * Mathf.Deg2Rad / 2) 
								- Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2));
		OffsetVanishingPoint.SetVanishingPoint(camera, new Vector2(0, deltaY));
		return deltaY;
	}
	
	/// <summary>
	/// From 10,000,000 up, shows millions with at most one decimal, so 12,345,678 gives '12.3m'.
	/// Below that, thousands are grouped: 1234 gives '1,234'. The negative section has no minus
	/// sign, so -1234 also gives '1,234', and 0 gives '0'.
	/// </summary>
	public static string NumberToMoneyFormat(long amount)
    {
        if(amount>=10000000)
            return (amount/1e6f).ToString("##.#m");
	    return amount.ToString("#,###;#,###;0");
    }

	/// <summary>
	/// Picks units by size: 0 or less gives '0', 45 gives '45s', 125 gives '2m', 12300 gives
	/// '3h25m' and 90000 gives '1d1h'. Units below the two shown are dropped, not rounded.
	/// </summary>
	public static string ProcedueSecToString(long nSecTime)
	{
		string str = string.Empty;
		HNDebug.Log("nSecTime iiiiiiiis:"+nSecTime);

		if(nSecTime <= 0)
		{
			str += "0";
			return str;
		}
		if(nSecTime < 60)
		{
			str += nSecTime;
			str += "s";
			return str;
		}
		if(nSecTime < 3600)
		{
			HNDebug.Log("here");
			str += nSecTime / 60;
			str += "m";
			return str;
		}
		if(nSecTime < 3600 * 24)
		{
			HNDebug.Log("here hah???");
			str += nSecTime / 60 / 60;
			str += "h";
			str += nSecTime / 60 % 60;
			str += "m";
			return str;
		}
		else if(nSecTime >= 3600 * 24)
		{
			str += nSecTime / 60 / 60 / 24;
			str += "d";
			str += nSecTime / 60 / 60 % 24;
			str += "h";
			return str;
		}
		return "--";
	}

	
	/// Converts the given number to its ordinal, as a string.
	/// e.g. 1 becomes 1st, 2 becomes 2nd, etc.
	public static string NumberToOrdinal(int num) {
		// Convert.ToUInt64 throws OverflowException for a negative num.
		return NumberToOrdinal(System.Convert.ToUInt64(num));
	}

	//Converts the given number to its ordinal, as a string.
	//e.g. 1 becomes 1st, 2 becomes 2nd, etc.
	public static string NumberToOrdinal(ulong num) {
		return LanguageStrategyManager.instance.NumberToOrdinal(num);
	}

	/// <summary>
	/// Adds or removes 360 at most once: 190 gives -170 and -200 gives 160, but 540 gives 180 and
	/// 600 gives 240.
	/// </summary>
	public static float ConvertAngle(float value) {
		if (value > 180) {
			return value - 360;
		} else if (value < -180) {
			return value + 360;
		}
		return value;
	}
	
	public static bool ConvertToInt32(string text, out int result) {
		return int.TryParse(text, out result);
	}

	/// <summary>
	/// The separator goes only between items, so ('-', 'a', 'b') gives 'a-b', and no items give the
	/// empty string.
	/// </summary>
	public static string Join(string seperator, params string[] string_list)
	{
		StringBuilder sb = new StringBuilder();

		if(string_list.Length>0)
			sb.Append(string_list[0]);

		for(int i=1; i<string_list.Length; ++i)
		{
			sb.Append(seperator);
			sb.Append(string_list[i]);
		}
		return sb.ToString();
	}
}
