/*
 * Stand-in for the CountriesFlags plugin (a geo lookup of the player's country, and country flag
 * sprites). There is no lookup service here: GetLocation answers the machine's own region code
 * (US when the machine's culture names no region), with no network error. The code-to-name table
 * comes from the cultures that .NET knows; there is no flag art, so LoadFlag gives no sprite.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;

public class CountriesFlags
{
	public class LocationData
	{
		public string countryCode;
	}

	public static Dictionary<string, string> countryCodes_NamesMapping = CreateCountryNames();

	public static void GetLocation(MonoBehaviour owner, UnityAction<LocationData, bool> callback)
	{
		owner.StartCoroutine(Locate(callback));
	}

	public static Sprite LoadFlag(string countryCode)
	{
		return null;
	}

	private static IEnumerator Locate(UnityAction<LocationData, bool> callback)
	{
		yield return null;

		LocationData location = new LocationData();
		location.countryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
		if (location.countryCode.Length != 2 || location.countryCode == "IV")
		{
			location.countryCode = "US";
		}
		Debug.Log("CountriesFlags GetLocation " + location.countryCode);
		callback(location, false);
	}

	private static Dictionary<string, string> CreateCountryNames()
	{
		Dictionary<string, string> names = new Dictionary<string, string>();
		foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
		{
			if (culture.Name.Length == 0)
			{
				continue;
			}
			RegionInfo region = new RegionInfo(culture.Name);
			if (region.TwoLetterISORegionName.Length == 2 && !names.ContainsKey(region.TwoLetterISORegionName))
			{
				names.Add(region.TwoLetterISORegionName, region.EnglishName);
			}
		}
		return names;
	}
}
