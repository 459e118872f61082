/*
 * Lists the three score categories, with Classic as the zero default value.
 */
namespace ColorRush
{
	public enum GameScoreType
	{
		Classic,
		Zen,
		Timeless,
	}
}
