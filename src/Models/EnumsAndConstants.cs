/*
 * Defines enums for place detail categories, post types and media kinds, plus lowercase string
 * keys for post types and the area taxonomy.
 */
namespace MistaksInHaramin.Models
{
	public enum PlaceDetailsType
	{
		Supplications,
		Mistakes,
		Rules,
		Virtue
	}

	public enum PostType
	{
		Place,
		Mistake,
		Azkar,
		Ahkam,
		Virtue
	}

	public enum DataType
	{
		Image,
		Video,
		Audio,
		Map,
		None
	}

	/// <summary>
	/// Holds one key for each PostType member, spelled as that member's name in lowercase.
	/// </summary>
	public static class PostTypeKey
	{
		public const string Place = "place";
		public const string Mistake = "mistake";
		public const string Azkar = "azkar";
		public const string Ahkam = "ahkam";
		public const string Virtue = "virtue";
	}

	public static class TaxonomyTypeKey
	{
		public const string Area = "area";
	}
}
