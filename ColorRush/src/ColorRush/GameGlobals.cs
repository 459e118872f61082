/*
 * Keeps game-wide switches and counters, and plays sound effects under them. The sound-mute flag
 * and the play count are read from PlayerPrefs on every access and saved straight after every
 * write, so they last across runs. The ad mute lives only in a static field and is false again on
 * each start. SoundEffectManager checks both mutes before each play, and it builds one AudioSource
 * per sound id on first use, loading its clip from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ColorRush
{
	/// <summary>
	/// Game-wide settings and counters, stored in PlayerPrefs.
	/// </summary>
	public static class GameGlobals
	{
		const string SFXMutedKey = "sfxMuted";
		const string PlayedCountKey = "playedCount";

		public static readonly Color GameBackgroundColor = new Color32(38, 38, 46, 255);

		/// <summary>
		/// Set by MuteForAd and cleared by UnmuteForAd; unlike SFXIsMuted, it is never stored.
		/// </summary>
		static bool _mutedForAd;

		static public bool SFXIsMuted {
			get { return PlayerPrefs.GetInt(SFXMutedKey, 0) == 1; }
			set {
				PlayerPrefs.SetInt(SFXMutedKey, value ? 1 : 0);
				PlayerPrefs.Save();
			}
		}

		static public int PlayedCount {
			get { return PlayerPrefs.GetInt(PlayedCountKey, 0); }
		}

		static public bool NoAds()
		{
			return ChromaRushIapManager.HasPurchased("remove_ads");
		}

		static public void MuteForAd()
		{
			_mutedForAd = true;
		}

		static public void UnmuteForAd()
		{
			_mutedForAd = false;
		}

		static public void IncPlayedCount()
		{
			// With no key stored, PlayedCount reads 0, so the first call stores 1.
			PlayerPrefs.SetInt(PlayedCountKey, PlayedCount + 1);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Plays Resources "Sounds/id", one AudioSource per id, unless sound effects are muted or an
		/// ad is showing.
		/// </summary>
		public static class SoundEffectManager
		{
			static readonly Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

			static public void PlayLinkWithID(string id, float delay = 0f)
			{
				if (SFXIsMuted || _mutedForAd)
					return;

				AudioSource source;
				// The null test also catches a cached source whose object was destroyed, because a
				// destroyed engine object compares equal to null; such a source is rebuilt under
				// the same id.
				if (!_sources.TryGetValue(id, out source) || source == null) {
					source = new GameObject("sound." + id).AddComponent<AudioSource>();
					// A missing Sounds resource leaves clip null, and the source is still cached
					// for that id.
					source.clip = Resources.Load<AudioClip>("Sounds/" + id);
					_sources[id] = source;
				}
				source.PlayDelayed(delay);
			}
		}
	}
}
