/*
 * Numbers game modes explicitly; None is zero and values 6 to 10 are test modes.
 */
namespace ColorRush
{
	public enum GameModes
	{
		None = 0,
		Classic = 1,
		Painting = 2,
		Online = 3,
		BoardShuffle = 4,
		
		Interface = 5,
		TestOddOneOut = 6,
		TestLinear = 7,
		TestColorMatch = 8,
		TestMissing = 9,
		TestShuffle = 10,
		
	}
}
