using UnityEngine;
using ColorRush;

namespace GameProgress
{
	/// <summary>
	/// One round: a classic round runs its time down, a timeless one ends on too many mistakes.
	/// The best level reached is stored per round type.
	/// </summary>
	public class GameScore
	{
		public const int MaxMistakes = 3;
		const float ClassicStartTime = 60f;

		public GameScoreType GameScoreType;
		public float TimeRemaining = ClassicStartTime;
		public float TotalTime;

		public int LevelIndex { get; set; }
		public bool Pause { get; set; }
		public int Mistakes { get; set; }

		bool _extendAvailable = true;
		readonly int _previousBest;

		public GameScore(GameScoreType type)
		{
			GameScoreType = type;
			_previousBest = BestRecord;
		}

		public bool IsOver {
			get { return GameScoreType == GameScoreType.Timeless ? Mistakes >= MaxMistakes : TimeRemaining <= 0; }
		}

		/// <summary>
		/// Runs the time down to 0; the total counts only the time that ran.
		/// </summary>
		public void Tick(float dt)
		{
			float step = Mathf.Min(dt, TimeRemaining);
			TimeRemaining -= step;
			TotalTime += step;
		}

		public void AdjustTime(float seconds)
		{
			TimeRemaining += seconds;
		}

		public void DecMistakes()
		{
			Mistakes = Mathf.Max(0, Mistakes - 1);
		}

		public bool ExtendAvailable()
		{
			return _extendAvailable;
		}

		public void SetExtendAvailable(bool value)
		{
			_extendAvailable = value;
		}

		public bool UsedExtend()
		{
			return !_extendAvailable;
		}

		/// <summary>
		/// Ends the round: its time no longer runs.
		/// </summary>
		public void Finish()
		{
			Pause = true;
		}

		public void SaveBestRecord()
		{
			if (LevelIndex <= BestRecord)
				return;
			PlayerPrefs.SetInt(BestRecordKey, LevelIndex);
			PlayerPrefs.Save();
		}

		public int BestRecord {
			get { return PlayerPrefs.GetInt(BestRecordKey, 0); }
		}

		/// <summary>
		/// Against the best stored when the round began, so it holds after SaveBestRecord.
		/// </summary>
		public bool IsNewBest {
			get { return LevelIndex > _previousBest; }
		}

		string BestRecordKey {
			get { return "best" + GameScoreType; }
		}
	}
}
