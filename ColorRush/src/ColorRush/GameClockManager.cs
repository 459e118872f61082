/*
 * Drives a countdown clock HUD each frame from the active score's remaining time. The static
 * Update builds one manager instance and the clock prefab on demand. It then calls UpdateClock,
 * which sets the target time, time scale, face colour, volume and extra clock copies, and then
 * UpdateClockAnim, which eases the shown time toward that target and recolours 30 tick marks
 * through UpdateTimeMarks. UpdateCountDown runs last and shows whole seconds. Static fields carry
 * the eased time, face colour and time scale between frames, and Clear drops the instance and
 * prefab so the next Update rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProgress;

namespace ColorRush
{
	public class GameClockManager 
	{
		/// <summary>
		/// Both stay -1 until Initialize sets them to 0.
		/// </summary>
		static float _currentClockAnimTime = -1;
		static float _targetClockAnimTime = -1;
		/// <summary>
		/// One copy of the sub clock for each extra 10 seconds above the first 20.
		/// </summary>
		List<GameObject> _clockInstances;

		/// <summary>
		/// Gets the active game score data.
		/// </summary>
		static GameScore ActiveScore {
			get { return GameManager.ActiveScore; }
		}
		
		/// <summary>
		/// One colour per tick mark, whose alpha fades out after the mark is stamped; it is static
		/// and is reset only by Clear.
		/// </summary>
		static List<Color> _clockColors;
		/// <summary>
		/// Builds the clock on the first call and after Clear. UpdateClock runs first because it
		/// sets the target time, face color and time scale that UpdateClockAnim reads.
		/// UpdateCountDown then shows the last seconds.
		/// </summary>
		static public void Update ()
		{
			if (_instance == null)
				Initialize ();

			_instance.UpdateClock ();
			_instance.UpdateClockAnim ();
			UpdateCountDown ();
		}

		/// <summary>
		/// Equals 1 except in the last 5 seconds, where it drops toward 0.5 and slows colour and
		/// animation easing.
		/// </summary>
		static float _timeScale = 1f;
		void UpdateClock ()
		{
			if (_clockInstances == null) {
				_clockInstances = new List<GameObject>();
			}
			
			if(_audioSource == null) {
				_audioSource = ObjectRegister.Get<AudioSource>("gameClock.audioSource");
			}
			
			if(_subClock == null) {
				_subClock = ObjectRegister.Get<GameObject>("gameClock.subClock");
			}
			
			// The gap between this marker and the sub clock is the spacing step used to place each
			// copy.
			Transform subClockOffsetTransform = ObjectRegister.Get<GameObject>("gameClock.subClockOffset").transform;
			
			float time = ActiveScore.TimeRemaining;
			bool useEmptyFace = time <= 0;
			// The sub clock is shown only while more than 10 seconds remain.
			_subClock.SetActive(time > 10);
			
			Vector3 offset = subClockOffsetTransform.localPosition - _subClock.transform.localPosition;
			// Example: 35 seconds gives floor(25/10) = 2 copies and 15 seconds gives 0; at 10 or
			// below the negative result is clamped to 0.
			int clockCount = Mathf.Max(0, Mathf.FloorToInt( (time-10) /10 ));
			int curClockCount = _clockInstances.Count;
			
			_targetClockAnimTime = time;
			
			DynamicMaterial clockFaceMat = ObjectRegister.Get<DynamicMaterial>("gameClock.clockFaceMaterial");
			DynamicMaterial clockFaceEdgeMat = ObjectRegister.Get<DynamicMaterial>("gameClock.clockFaceEdgeMaterial");
			
			var yellow = new Color32(255, 192, 41, 255);
			var red = new Color32(206, 0, 0, 255);
			var gray = new Color32(101, 101, 101, 255);
			
			// Per-frame blend factor, for example about 0.13 at 60 fps when the time scale is 1.
			float colorLerp = Time.smoothDeltaTime * 8f * _timeScale;
			
			var startColor = clockFaceMat.ColorSource;
			// Example: 2.5 seconds left gives 1 - 0.5 * 0.5 = 0.75; at exactly 0 or from 5 up it
			// stays 1.
			if(time < 5f && time > 0f) {
				_timeScale = 1f - Mathf.Clamp01(1f - (time/5f)) * 0.5f;
			} else {
				_timeScale = 1f;
			}
			
			// Blends from the material's current colour, so the change to red (5 or less), yellow
			// (10 or less) or gray spreads over several frames.
			if(time <= 5f) {
				_clockFaceColor = Color.Lerp(startColor, red, colorLerp);
			} else if(time <= 10f) {
				_clockFaceColor = Color.Lerp(startColor, yellow, colorLerp);
			} else {
				_clockFaceColor = Color.Lerp(startColor, gray, colorLerp);
			}
			
			// Volume rises as time falls below 8: 4 seconds gives 0.5 and 8 or more gives 0. Mute
			// or pause forces 0.
			_audioSource.volume = GameGlobals.SFXIsMuted || ActiveScore.Pause ? 0f : Mathf.Lerp(1f, 0f, Mathf.Clamp01(time / 8f));
			
			clockFaceMat.SetColor(_clockFaceColor);
			// Multiplying a Color scales all four channels, so the edge gets 60% of the face
			// colour, alpha included.
			clockFaceEdgeMat.SetColor(_clockFaceColor * 0.6f);
			
			// remove clocks
			if (curClockCount > clockCount)
			{
				// Removes from the end so the remaining indices stay valid during RemoveAt.
				for (int i = curClockCount-1; i >= clockCount; --i)
				{
					GameObject.DestroyImmediate(_clockInstances[i]);
					_clockInstances.RemoveAt(i);
				}
			}
			
			// add clocks
			else
			{
				for (int i = curClockCount; i < clockCount; ++i)
				{
					GameObject instance = GameObject.Instantiate(_subClock);
					instance.transform.parent = _subClock.transform;
					instance.transform.MakeLocalIdentity();
					instance.transform.parent = _subClock.transform.parent;
					// Copy i sits i+1 offset steps from the sub clock, so the first copy is one
					// step away and the second is two.
					instance.transform.localPosition = _subClock.transform.localPosition + (offset * (i+1));
					_clockInstances.Add(instance);
				}
			}
		}
		
		
		/// <summary>
		/// Shows the rounded-up seconds from 9 down, so 8.2 displays "9".
		/// </summary>
		static void UpdateCountDown ()
		{
			float time = ActiveScore.TimeRemaining;
			bool disp = time <= 9;
			GameObject countDownPiv = ObjectRegister.Get<GameObject>("gameClock.countDownPiv");
			countDownPiv.SetActiveSafe(disp);
			
			if (disp) {
				TextMesh countDownText = ObjectRegister.Get<TextMesh>("gameClock.countDownText");
				countDownText.SetTextSafe(Mathf.CeilToInt(time) + string.Empty);
			}
		}
		
		/// <summary>
		/// Written by UpdateClock and read by UpdateTimeMarks, so UpdateClock has to run first each
		/// frame.
		/// </summary>
		static Color _clockFaceColor;
		void UpdateClockAnim ()
		{
			bool hideClock = _targetClockAnimTime <= 0;
			AnimationClip clip = ObjectRegister.Get<AnimationClip>("gameClock.clockTimeClip");
			Animation anim = ObjectRegister.Get<Animation>("gameClock.clockAnim");
			float timeDiff = Mathf.Abs( _targetClockAnimTime - _currentClockAnimTime );
			
			float lerpVal = 1f;
			
			// Capped at 0.01, so at 60 fps the cap applies.
			float minTime = Mathf.Min(0.01f, Time.deltaTime * _timeScale);
			float minLerpVal = 8.0f;
			
			// A large gap eases by clamp01(minTime * 8), about 0.08 per frame. A gap under 1.5 ×
			// minTime moves by only minTime, and hiding doubles the factor to 16.
			if (timeDiff > minTime * 1.5f)
				lerpVal = minLerpVal;
			
			if (hideClock)
				lerpVal = minLerpVal * 2;
			
			// Example: starting at 0 with a target of 30 and a factor of 0.08, the first frame
			// shows 2.4.
			float animTime = Mathf.Lerp(_currentClockAnimTime, _targetClockAnimTime, Mathf.Clamp01(minTime * lerpVal));
			// Gets the old and new shown time before storing, so the marks cover exactly the range
			// swept this frame.
			UpdateTimeMarks(_currentClockAnimTime, animTime);
			_currentClockAnimTime = animTime;
			
			anim.PlayPausedTime(clip, -_currentClockAnimTime);
			
			// The clock disappears only when the target is 0 or less and the eased time has
			// dropped to 0.01 or below.
			bool visible = !(hideClock && _currentClockAnimTime <= 0.01f);
			anim.SetActiveSafe(visible);
		}
		
		/// <summary>
		/// Created once per instance and dropped with it on Clear.
		/// </summary>
		List<DynamicMaterial> _timeMarkMaterials;
		void UpdateTimeMarks(float currentClockAnimTime, float newClockAnimTime)
		{
			// 30 marks over 10 seconds, so each second covers 3 marks.
			int timeCount = 30;
			float delta = 10f;
			
			if(_clockColors == null) {
				_clockColors = new List<Color>();
				for(int i=0;i<timeCount;i++) {
					_clockColors.Add(Color.clear);
				}
			}
			
			bool fillUp = newClockAnimTime > currentClockAnimTime;
			
			// create the rendering nodes
			if(_timeMarkMaterials == null) {
				GameObject clockSource = ObjectRegister.Get<GameObject>("gameClock.clockMotionMarkSource");
				_timeMarkMaterials = new List<DynamicMaterial>();
				for(int i=0;i<timeCount;i++) {
					GameObject newRoot = GameObject.Instantiate(clockSource);
					newRoot.name = string.Format("MotionMarkSource_{0:00}", i);
					newRoot.transform.parent = clockSource.transform.parent;
					newRoot.transform.MakeLocalIdentity();
					// Mark i turns -(i+1) × 12 degrees: mark 0 sits at -12° and mark 29 at -360°.
					newRoot.transform.rotation = Quaternion.Euler(0,0,-(i+1)*(360f/timeCount));
					newRoot.SetActive(true);
					_timeMarkMaterials.Add(newRoot.GetComponentInChildren<DynamicMaterial>());
				}
			}


			float min = Mathf.Min(currentClockAnimTime, newClockAnimTime);
			float max = Mathf.Max(currentClockAnimTime, newClockAnimTime);

			// Same RGB as the face with zero alpha; each mark fades toward this.
			var faceColor = new Color(_clockFaceColor.r, _clockFaceColor.g, _clockFaceColor.b, 0);




			// Each whole-second step in the swept range stamps one mark. Example: t = 12.4 gives
			// 37.2 % 30 = 7.2, which selects mark 7; Abs turns negative remainders positive.
			for(float t = min; t < max; t+=1f) {
				int ci = Mathf.FloorToInt( Mathf.Abs( t*(timeCount/delta)%timeCount) );
				_clockColors[ci] = _clockFaceColor;
			}

			// Fading slows below 10 seconds (divided by 4) and much more below 5 (divided by 32 in
			// total).
			float ccLerp = Time.smoothDeltaTime * 1f * _timeScale;
			if(newClockAnimTime < delta/2) {
				ccLerp/=8;
			}
			if(newClockAnimTime < delta) {
				ccLerp/=4;
			}

			for(int i=0;i<timeCount;i++) {
				// Each mark takes the current face RGB at once while keeping its own alpha, so
				// only the alpha eases toward 0.
				_clockColors[i] = Color.Lerp(new Color(_clockFaceColor.r, _clockFaceColor.g, _clockFaceColor.b, _clockColors[i].a), faceColor, ccLerp);
				_timeMarkMaterials[i].SetColor(_clockColors[i]);
			}
		}

		/// <summary>
		/// This function eliminates all trace of the GameClockManager.
		/// Useful for when unloading a level or resetting the game entirely
		/// </summary>
		static public void Clear ()
		{
			// The tick-mark materials and clock copies live on the instance and are released with
			// it. Initialize resets the eased times.
			_instance = null;
			if (_gameObjectInstance != null)
				GameObject.DestroyImmediate (_gameObjectInstance);
			
			_gameObjectInstance = null;
			_clockColors = null;
		}

		/// <summary>
		/// Hide the clocks representation in the game
		/// </summary>
		static public void Hide ()
		{
			// Does nothing before the first Update has created the prefab.
			if (_gameObjectInstance == null)
				return;
			_gameObjectInstance.SetActive (false);
		}
		
		/// <summary>
		/// Reveal the clocks representation in the game
		/// </summary>
		static public void Show ()
		{
			if (_gameObjectInstance == null)
				return;
			_gameObjectInstance.SetActive (true);
		}
		
		
		static GameObject _gameObjectInstance;
		static GameClockManager _instance;
		
		
		public GameClockManager ()
		{
		}

		/// <summary>
		/// Starting both times at 0 makes the clock sweep up to the current remaining time instead
		/// of jumping there.
		/// </summary>
		static void Initialize() 
		{
			_gameObjectInstance = GameObject.Instantiate(Resources.Load<GameObject>("GUI/GameClock"));

			// Build the instance
			_instance = new GameClockManager ();

			// initialize values
			_currentClockAnimTime = 0;
			_targetClockAnimTime = 0;
		}
		
		// sub-game objects
		AudioSource _audioSource;
		/// <summary>
		/// Looked up once in UpdateClock and then reused.
		/// </summary>
		GameObject _subClock;
	}
}
