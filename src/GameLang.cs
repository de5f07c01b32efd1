/// <summary>
/// Nine game language values; English is zero, the default for this enum.
/// </summary>
public enum GameLang
{
	English, 
	Polish,
	Russian, 
	Chinese, 
	Czech,
	Portuguese, 
	Spanish,
	German, 
	Turkish
}
