public enum LanguageType
{
	korean = 0,
	english = 1,
	french = 2,
	spanish = 3,
	german = 4,
	chinese_hans = 5,
	russian = 6,
	japanese = 7,
	arabic = 8,
	vietnamese = 9,
	chinese_hant = 10,
	count,
}
