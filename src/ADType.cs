/// <summary>
/// Four plain values, Adwords, Facebook, Keep and None, numbered from zero.
/// </summary>
public enum ADType
{
	Adwords,
	Facebook,
	Keep,
	None
}
