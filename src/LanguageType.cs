/// <summary>
/// Supported languages; English comes first and so is the zero value.
/// </summary>
public enum LanguageType
{
	English,
	Arabic,
	Czech,
	Dutch,
	French,
	German,
	Greek,
	Hebrew,
	Hungarian,
	Indonesian,
	Italian,
	Japanese,
	Korean,
	Polish,
	Portuguse,
	Romanian,
	Russian,
	Spanish,
	Swedish,
	Thai,
	Vietnamese,
	Tagalog,
	Turkish
}
