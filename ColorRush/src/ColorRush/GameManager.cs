using UnityEngine;
using GameProgress;
using ColorRush.Menus;

namespace ColorRush
{
	/// <summary>
	/// The start: the boot scene's object. It shows the title and holds the running round's score.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		public static GameScore ActiveScore;

		static public void InitializeScore(GameScoreType type)
		{
			ActiveScore = new GameScore(type);
		}

		void Start()
		{
			MenuBase.Show<Title>();
		}
	}
}
