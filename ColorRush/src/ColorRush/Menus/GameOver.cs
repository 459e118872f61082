/*
 * Runs the end-of-round screen. FillGUI reports the score, hides the result groups and shows a
 * time-over banner for one second, then offers either a ten-second chance to continue through a
 * reward ad or the retry view. The retry view finalizes and saves the score, stops the Playing
 * menu and animates the score counting up with particles and sound, then grants money per level
 * and reveals the record group. Continuing goes through a reward ad and GameIntermission, applies
 * a bonus and then runs the static action set by SetExtendAction, while retrying passes through a
 * rate prompt or an interstitial before a fresh intermission. GameManager.ActiveScore is the
 * shared state all these steps read and update.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using JSONLib;

using UnityEngine;

using ColorRush;
using ColorRush.Menus;
using ColorRush.Objects;

using GameProgress;
using RateThisApp;

namespace ColorRush.Menus {
  class GameOver : MenuBase {

    public const string RegisterPrefix = "gameOver.";

    /// <summary>
    /// Set once the money reward ad is started, so SetInitialVisibleButtons never offers the money
    /// reward again while this instance lives.
    /// </summary>
    private bool _moneyRewardActivated = false;

    /// <summary>
    /// Static, so an action stored by SetExtendAction holds for every GameOver instance until it is
    /// replaced; it runs after a continued round's bonus is applied.
    /// </summary>
    private static Action _extendAction = null;

    #region Setup functions

    public override string PrefabString {
      get {
        return "GUI/GameOver";
      }
    }

    public override GameState State {
      get {
        return GameState.Playing;
      }
    }

    public override Color? BackgroundColor {
      get {
        return GameGlobals.GameBackgroundColor;
      }
    }

    private static GameScoreType ScoreType {
      get {
        return GameManager.ActiveScore.GameScoreType;
      }
    }

    /// <summary>
    /// The email and money buttons reuse static handlers of Title and BoxesMode instead of handlers
    /// of this menu.
    /// </summary>
    protected override void RegisterButtons() {
      RegisterButtonTrigger("shared.quitButton", TriggerQuit);
      RegisterButtonTrigger("gameOver.retry", TriggerRetry);
      RegisterButtonTrigger("gameOver.extend", TriggerExtend);
      RegisterButtonTrigger("gameOver.closeExtend", TriggerCloseExtend);
      RegisterButtonTrigger("gameOver.noAds", TriggerNoAds);
      RegisterButtonTrigger("gameOver.email", Title.TriggerEmail);
      RegisterButtonTrigger("shared.moneyButton", BoxesMode.TriggerMoney);
      RegisterButtonTrigger("gameOver.rewardMoney", TriggerRewardMoney);
    }

    #endregion

    #region Reward Money callbacks

    /// <summary>
    /// The reward is marked used and its button cleared before the ad plays. The listener's
    /// completion slot grants the money, and MoneyAfterRewardIncomplete fills the other handled
    /// slots and is also passed as ShowRewardAd's second argument.
    /// </summary>
    private void TriggerRewardMoney(GUIHit sender) {
      _moneyRewardActivated = true;
      Shared.SetGUIObjSelected(sender, true);
      Shared.DoGUIObjectClear(sender.gameObject);
      AdManager.ShowRewardAd(delegate (string state, string tag) {
        AdManager.GeneralAdListener(
          state, tag,

          delegate() {
            MoneyAfterRewardComplete("rewardCompleteAction");
          },
          MoneyAfterRewardIncomplete,
          null, null, MoneyAfterRewardIncomplete,
          null, null,

          GameGlobals.MuteForAd, GameGlobals.UnmuteForAd
        );
      }, MoneyAfterRewardIncomplete);
    }

    #endregion

    #region Close Extend Callbacks

    private void TriggerCloseExtend(GUIHit sender) {
      Shared.SetGUIObjSelected(sender, true);
      CloseExtend();
      PlayMenuBack(sender);
    }

    /// <summary>
    /// Gives up the continue offer for good and switches to the retry view; turning ExtendAvailable
    /// off first is what makes a still-running ExtendCountdown stop instead of calling this again.
    /// </summary>
    private void CloseExtend() {
      GameManager.ActiveScore.SetExtendAvailable(false);

      Shared.DoGUIObjectClear(ObjectRegister.Get<GameObject>("gameOver.extendGroup"));
      ObjectRegister.Get<GameObject>("gameOver.retryGroup").SetActiveSafe(true);
      // DoRetryFillGUI finalizes the score here, so declining the offer and letting the countdown
      // run out both end the round the same way.
      DoRetryFillGUI();
      Transform t = GetTransformInstance();
      Shared.DoGUIObjectShow(t);
    }

    #endregion

    #region Interface Callbacks

    private void TriggerNoAds(GUIHit sender) {
      ChromaRushIapManager.TriggerPurchase("remove_ads");
    }

    private void TriggerQuit(GUIHit sender) {
      Shared.SetGUIObjSelected(sender, true);

      // The menu, the round clock and the Playing menu are all shut down before the next menu is
      // shown.
      Deactivate();
      GameClockManager.Clear();

      // Manually deactivate game
      MenuBase.DeactivateInstance<Playing>();

      // This is entering from Retry so go back to Pick Game Mode
      if (GameModes.PlayLaunched) {
        MenuBase.Show<GameModes>();

      // This is entering from Title, so go back to that
      } else {
        MenuBase.Show<Title>();
      }

      PlayMenuBack(sender);
    }

    #endregion

    #region GUI Filling

    /// <summary>
    /// Stats are sent only while UsedExtend is false, and the achievement report uses the level
    /// index reached.
    /// </summary>
    protected override void FillGUI() {
      AchievementHelper.ReportScore(GameManager.ActiveScore.LevelIndex);

      if (!GameManager.ActiveScore.UsedExtend())
        SendStats(GameManager.ActiveScore);

      // Every group starts hidden; ShowTimeOverWorker and SetInitialVisibleButtons reveal the
      // right ones after the banner.
      ObjectRegister.Get<GameObject>("gameOver.extendGroup").SetActiveSafe(false);
      ObjectRegister.Get<GameObject>("gameOver.retryGroup").SetActiveSafe(false);
      ObjectRegister.Get<GameObject>("gameOver.recordGroup").SetActiveSafe(false);
      ObjectRegister.Get<GameObject>("gameOver.newBestGroup").SetActiveSafe(false);

      // Set type text
      bool timeless = false;
      TextMesh typeText = ObjectRegister.Get<TextMesh>("gameOver.gameTypeText");
      TextMesh timeOverText = ObjectRegister.Get<TextMesh>("gameOver.timeOverText");

      // Only Timeless gets its own labels and extend icon; every other score type is labelled
      // Classic and shows the time extend icon.
      switch (ScoreType) {
        case GameScoreType.Timeless:
          timeless = true;
          typeText.SetTextSafe("Timeless");
          timeOverText.SetTextSafe("Game Over!");
          break;

        default:
          typeText.SetTextSafe("Classic");
          timeOverText.SetTextSafe("Time Over!");
          break;
      }

      ObjectRegister.Get<GameObject>("gameOver.timelessExtendIcon")
        .SetActiveSafe(timeless);

      ObjectRegister.Get<GameObject>("gameOver.timeExtendIcon")
        .SetActiveSafe(!timeless);

      ShowTimeOver();
    }

    private void SendStats(GameScore score) {
      StartCoroutine(SendStatsWorker(score));
    }

    /// <summary>
    /// Packs the version, level reached and total time into one JSON string sent as a single form
    /// field; the request is created and the coroutine ends without waiting for a reply.
    /// </summary>
    private IEnumerator SendStatsWorker(GameScore score) {
      LFJSONObject json = new LFJSONObject();

      json.AddField("ver", VersionUpdater.GetVersion());
      json.AddField("level", score.LevelIndex);
      json.AddField("time", score.TotalTime);

      WWWForm form = new WWWForm();
      form.AddField("cr_payload", json.ToString(true));

      WWW www = new WWW("https://www.game-server.example/GameServer/v1/chromaRushStats", form);

      yield break;
    }

    #endregion

    #region Time Over GUI

    private void ShowTimeOver() {
      StartCoroutine(ShowTimeOverWorker());
    }

    /// <summary>
    /// The banner stays for one second of scaled time, then is cleared before the buttons are
    /// chosen and the whole menu transform is shown.
    /// </summary>
    private IEnumerator ShowTimeOverWorker() {
      GameObject group = ObjectRegister.Get<GameObject>("gameOver.timeOverGroup");

      group.SetActiveSafe(true);
      Shared.DoGUIObjectShow(group);

      yield return new WaitForSeconds(1f);
      Shared.DoGUIObjectClear(group);

      SetInitialVisibleButtons();

      Transform t = GetTransformInstance();
      Shared.DoGUIObjectShow(t);
    }

    #endregion

    #region GUI Filling

    private void SetInitialVisibleButtons() {
      // Continue is offered only when the score still allows an extend and a reward ad is ready;
      // in that case retry, no-ads and the money reward are all hidden.
      bool extendAvailable = GameManager.ActiveScore.ExtendAvailable() && AdManager.IsRewardAdAvailabe();

      ObjectRegister.Get<GameObject>("gameOver.extendGroup").SetActiveSafe(extendAvailable);
      ObjectRegister.Get<GameObject>("gameOver.retryGroup").SetActiveSafe(!extendAvailable);
      ObjectRegister.Get<GameObject>("gameOver.noAdsGroup").SetActiveSafe(!extendAvailable && !GameGlobals.NoAds());

      // Random.value lies in [0,1], so the money reward is rolled in about one case in five, and
      // then shown only if the extend is off, it was not used yet and a reward ad is ready.
      bool rollReward = UnityEngine.Random.value >= 0.8f;
      bool showMoneyReward = !extendAvailable && !_moneyRewardActivated && rollReward && AdManager.IsRewardAdAvailabe();
      ObjectRegister.Get<GameObject>("gameOver.rewardMoneyGroup").SetActiveSafe(showMoneyReward);

      SetupBestRecord();

      if (extendAvailable)
        DoExtendFillGUI();
      else
        DoRetryFillGUI();
    }

    #endregion

    private void SetupBestRecord() {
      ObjectRegister.Get<GameObject>("gameOver.recordGroup").SetActiveSafe(false);

      bool newBest = GameManager.ActiveScore.IsNewBest;

      ParticleSystem particles = ObjectRegister.Get<ParticleSystem>("gameOver.newBestParticleGroup");
      // The particles take the best record's colour from the same palette as the count-up, e.g. a
      // best of 25 lies a quarter of the way from palette entry 1 to entry 2.
      particles.startColor = GetLerpedColor(GameManager.ActiveScore.BestRecord);

      ObjectRegister.Get<GameObject>("gameOver.newBestGroup").SetActiveSafe(newBest);
    }

    #region Extend GUI Filler

    private void DoExtendFillGUI() {
      StartCoroutine(ExtendCountdown());
    }

    /// <summary>
    /// Counts down ten seconds of real time, so a slowed game clock does not stretch it; the shown
    /// digit is rounded up, giving 10 at 0.3 s elapsed and 1 during the last second.
    /// </summary>
    private IEnumerator ExtendCountdown() {
      TextMesh text = ObjectRegister.Get<TextMesh>("gameOver.extendCountdownText");
      float startTime = Time.realtimeSinceStartup;
      float timeout = 10f;

      while ((Time.realtimeSinceStartup - startTime) < timeout) {
        // The text is gone when the menu was torn down, and the extend is off once it was given
        // up; either way the coroutine ends without calling CloseExtend.
        if (text == null || !GameManager.ActiveScore.ExtendAvailable())
          yield break;

        text.text = string.Format("{0}", Mathf.CeilToInt(timeout - (Time.realtimeSinceStartup - startTime)));
        yield return new WaitForFixedUpdate();
      }

      // Reached only when the ten seconds run out while the offer is still open.
      CloseExtend();
    }

    #endregion

    #region Retry GUI Filler

    private void DoRetryFillGUI() {
      GameManager.ActiveScore.Finish();
      GameManager.ActiveScore.SaveBestRecord();
      GameClockManager.Clear();

      // Manually deactivate game
      MenuBase.DeactivateInstance<Playing>();

      StartCoroutine(CountUpScoreWorker());
    }

    public IEnumerator CountUpScoreWorker() {
      GameScore score = GameManager.ActiveScore;

      TextChanger scoreText = ObjectRegister.Get<TextChanger>("gameOver.scoreText");
      TextMesh bestRecord = ObjectRegister.Get<TextMesh>("gameOver.bestText");

      DynamicMaterial scoreMaterial = ObjectRegister.Get<DynamicMaterial>("gameOver.scoreColor");
      ParticleSystem scoreParticles = ObjectRegister.Get<ParticleSystem>("gameOver.scoreParticles");
      AudioSource scoreAudioSource = ObjectRegister.Get<AudioSource>("gameOver.scoreAudioSource");

      // The best record is drawn at once in its palette colour as rich text padded to at least two
      // digits, e.g. 7 becomes 07.
      bestRecord.text = string.Format("<color=#{0}>{1:00}</color>", GetLerpedColor(score.BestRecord).ToHexString(), score.BestRecord);

      #region Count-up Anticipation

      yield return new WaitForSeconds(0.4f);
      // If the menu was torn down during the wait, the registered text is gone and the count-up is
      // skipped.
      if (scoreText == null) yield break;

      #endregion

      int finalCount = score.LevelIndex;
      int particlesPerNum = 3;

      // Three particles per level, so the cap matches the total emitted over the whole count, e.g.
      // 45 levels allow 135.
      scoreParticles.maxParticles = finalCount * particlesPerNum;
      ParticleSystem.EmissionModule particlesEmitter =  scoreParticles.emission;
      ParticleSystem.MinMaxCurve emissionRate = particlesEmitter.rate;

      float startTime = Time.time;
      float timeDif = 0F;

      // The count runs at 30 levels per second: 45 levels take 1.5 s, and a score of 0 gives 0 s,
      // which the count factor below handles.
      float totalTime = ((float)finalCount / 30F);

      int scoreCount = 0;
      
      Color color = Color.clear;

      bool skipScoreAudio = GameGlobals.SFXIsMuted;
      scoreAudioSource.volume = 0f;
      // A negative value marks that the fade-out start volume has not been captured yet.
      float maxAudioVol = -1f;
      float fadeTime = 0.4f;
      // The score jingle is skipped for a new best, which plays its own sound when the record
      // group appears; otherwise it is timed 0.2 s before the count ends, never below zero.
      if (!score.IsNewBest)
        GameGlobals.SoundEffectManager.PlayLinkWithID("scoreScreen", Mathf.Max(0f, totalTime - 0.2f));

      GameGlobals.SoundEffectManager.PlayLinkWithID("whoosh_text_01", 0.1f);
      GameGlobals.SoundEffectManager.PlayLinkWithID("whoosh_text_02", 0.2f);
      GameGlobals.SoundEffectManager.PlayLinkWithID("whoosh_text_03", 0.3f);
      GameGlobals.SoundEffectManager.PlayLinkWithID("whoosh_text_01", totalTime + 0.7f);

      do {
        // Audio fading
        if (!skipScoreAudio) {
          // Uses the elapsed time from the previous frame: in the last 0.4 s the volume fades from
          // the level captured on entry down to 0, in the first 0.4 s it rises from 0 to 1, and in
          // between it is full.
          float countDownTime = totalTime - timeDif;
          if (countDownTime < fadeTime) {
            if (maxAudioVol < 0)
              maxAudioVol = scoreAudioSource.volume;

            scoreAudioSource.volume = Mathf.Clamp01(Mathf.Lerp(0f, maxAudioVol, countDownTime / fadeTime));
          }
          else if (timeDif < fadeTime) {
            scoreAudioSource.volume = Mathf.Clamp01(Mathf.Lerp(0f, 1f, timeDif / fadeTime));
          }
          else {
            scoreAudioSource.volume = 1f;
          }
        }

        int lastCount = scoreCount;

        timeDif = Time.time - startTime;
        // With totalTime 0 the factor is 1, so the loop runs once and the count jumps straight to
        // its final value.
        float countFactor = totalTime > 0f ? Mathf.Clamp01(timeDif / totalTime) : 1f;
        scoreCount = Mathf.RoundToInt(Mathf.Lerp(0F, finalCount, countFactor));

        // Each level passed since the last frame emits its own burst, so a slow frame still emits
        // three particles per level, each coloured by that level's palette position.
        for (int i = lastCount; i < scoreCount; ++i) {
          color = GetLerpedColor(i);

          int powerRand = UnityEngine.Random.Range(300, 1200);

          scoreParticles.startSpeed = powerRand;
          // Gravity and size are tied to the particle system's world x scale, so the bursts keep
          // their look at any GUI scale.
          scoreParticles.gravityModifier = 80 * scoreParticles.transform.lossyScale.x;
          scoreParticles.startSize = UnityEngine.Random.Range(40, 120) / scoreParticles.transform.lossyScale.x;
          scoreParticles.startColor = color;
          scoreParticles.Emit(particlesPerNum);
        }

        // The text takes the colour of the last level that emitted and stays clear until one has.
        scoreText.NewString = string.Format("<color=#{0}>{1:00}</color>", color.ToHexString(), scoreCount);

        yield return null;

      } while (scoreText != null && timeDif < totalTime);

      scoreAudioSource.volume = 0f;

      // Money is granted only past level 1, with 1 passed as the lookup's default; e.g. 10 levels
      // at a rewardPerLevel of 2 give 20.
      if (finalCount > 1) {
        int rewardPerLevel = Mathf.RoundToInt(LevelPropertyStreamManager.GetDirect<float>("classic", "money", "rewardPerLevel", finalCount, 1f));
        int reward = finalCount * rewardPerLevel;
        GameEconManager.MoneyAdjust(reward, true, true);

        Shared.ShowMoneyAdjustment(reward, GameEconManager.IsDoublerActive() || GameEconManager.IsDoublerIAPActive(), 2f);
      }
      
      GameObject recordGroup = ObjectRegister.Get<GameObject>("gameOver.recordGroup");
      recordGroup.SetActiveSafe(true);

      if (score.IsNewBest)
        GameGlobals.SoundEffectManager.PlayLinkWithID("newRecord");

      Shared.DoGUIObjectShow(recordGroup);
    }

    /// <summary>
    /// Blends between neighbouring palette entries every 20 steps and wraps after the 21 entries: i
    /// = 25 gives 1.25, so floor 1 and factor 0.25, a quarter of the way from entry 1 toward entry
    /// 2; i = 410 reaches entry 20 blending toward entry 0.
    /// </summary>
    private static Color GetLerpedColor(int i) {
      float scale = 20f;

      Color[] pallete = new Color[] {
        new Color32(245, 221, 61, 255),// Yellow
        new Color32(232, 101, 55, 255),// Orange
        new Color32(97, 41, 228, 255),// Blue
        new Color32(81, 190, 169, 255),// Teal
        new Color32(168, 250, 87, 255),// Lime
        new Color32(233, 76, 71, 255),// Strawberry
        new Color32(126, 66, 242, 255),// Purple
        new Color32(57, 201, 210, 255),// Aqua
        new Color32(220, 231, 90, 255),// Lemon
        new Color32(241, 95, 144, 255),// Pink
        new Color32(251, 158, 247, 255),// Orchid
        new Color32(245, 235, 164, 255),//F5EBA4 Cream
        new Color32(242, 156, 97, 255),//F29C61 Apricot
        new Color32(139, 204, 88, 255),//8BCC58 Pastel Green
        new Color32(0, 177, 145, 255),//00B191 Patina
        new Color32(250, 196, 220, 255),//FAC4DC Pale Pink
        new Color32(225, 64, 69, 255),//E14045 Cherry Red
        new Color32(87, 105, 249, 255),//5769F9 Sea Blue
        new Color32(22, 41, 159, 255),//16299F Royal Purple
        new Color32(156, 229, 220, 255),//9CE5DC Crystal
        new Color32(176, 138, 251, 255),//B08AFB Wisteria
      };

      int floor = Mathf.FloorToInt(i / scale);
      float factor = (i / scale) - floor;
      int c = floor + 1;

      Color pureColor = Color.Lerp(pallete[floor % pallete.Length], pallete[c % pallete.Length], factor);

      return pureColor;
    }

    #endregion

    /// <summary>
    /// Overrides the base Update with a per-frame refresh of the money display.
    /// </summary>
    protected override void Update() {
      Shared.UpdateMoney();
    }

    // Adjust rewards callbacks
    #region Adjust Rewards Callbacks

    private void TriggerExtend(GUIHit sender) {
      Shared.SetGUIObjSelected(sender, true);
      Deactivate();

      // Turning the extend off before the ad means a failed ad reopens GameOver on the retry path,
      // since SetInitialVisibleButtons then finds no extend.
      GameManager.ActiveScore.SetExtendAvailable(false);

      AdManager.ShowRewardAd(delegate (string state, string tag) {
        AdManager.GeneralAdListener(
          state, tag,

          ExtendAfterRewardComplete,
          ExtendAfterRewardIncomplete,
          null, null, ExtendAfterRewardIncomplete,
          null, null,
          
          GameGlobals.MuteForAd, GameGlobals.UnmuteForAd
        );
      }, ExtendAfterRewardIncomplete);
    }

    private void MoneyAfterRewardIncomplete() {
      // User didn't get to finish the ad
    }

    /// <summary>
    /// The source string is not read; a fixed 50 is granted, and the popup is told whether a
    /// doubler is active.
    /// </summary>
    private void MoneyAfterRewardComplete(string source) {
      AdManager.RewardAdWatched();

      int reward = 50;
      GameEconManager.MoneyAdjust(reward, true, true);

      bool doubled = GameEconManager.IsDoublerActive() || GameEconManager.IsDoublerIAPActive();
      Shared.ShowMoneyAdjustment(reward, doubled, 2f);
    }

    private void ExtendAfterRewardIncomplete() {
      MenuBase.Show<GameOver>();
    }

    private void ExtendAfterRewardComplete() {
      AdManager.RewardAdWatched();

      // Runs when the intermission ends: Timeless decrements the mistake count, any other type
      // gains 20 seconds, and then the action stored by SetExtendAction runs.
      GameIntermission.SetFinishAction(delegate() {
        switch (GameManager.ActiveScore.GameScoreType) {
          case GameScoreType.Timeless:
            GameManager.ActiveScore.DecMistakes();
            break;

          default:
            GameManager.ActiveScore.AdjustTime(20f);
            break;
        }

        if (_extendAction != null) {
          _extendAction();
        }

        return;
      });

      List<Color> stageColors = new List<Color>() {
        new Color32(105, 67, 132, 255),
        new Color32(4, 201, 149, 255) //Teal
      };

      // Two stages, Ready? for 1 s and GO! for 0.5 s, each with its own sound, colour and small
      // size.
      GameIntermission.SetStages(
        new List<string>() { "Ready?", "GO!" },
        new List<string>() { "countdownReady", "countdownGo" },
        new List<float>() { 1f, 0.5f },
        stageColors,
        new List<GameIntermission.StageSize>() { GameIntermission.StageSize.Small, GameIntermission.StageSize.Small }
      );

      // Begin game
      MenuBase.Show<GameIntermission>();
    }

    #endregion

    #region Retry Action

    /// <summary>
    /// Needs no instance, so it works after this menu is gone; it queues a fresh score of the given
    /// type and the Playing menu behind the same two-stage intermission used for continuing.
    /// </summary>
    public static void PlayAfterAd(GameScoreType scoreType) {
      GameIntermission.SetFinishAction(delegate() {
        GameManager.InitializeScore(scoreType);
        MenuBase.Show<Playing>();
        return;
      });

      List<Color> stageColors = new List<Color>() {
        new Color32(105, 67, 132, 255),
        new Color32(4, 201, 149, 255) //Teal
      };

      GameIntermission.SetStages(
        new List<string>() { "Ready?", "GO!" },
        new List<string>() { "countdownReady", "countdownGo" },
        new List<float>() { 1f, 0.5f },
        stageColors,
        new List<GameIntermission.StageSize>() { GameIntermission.StageSize.Small, GameIntermission.StageSize.Small }
      );

      MenuBase.Show<GameIntermission>();
    }

    private void TriggerRetry(GUIHit sender) {
      // The score type is read before Deactivate and captured in afterAd, so the new round keeps
      // the type of the one just lost.
      GameScoreType scoreType = GameManager.ActiveScore.GameScoreType;

      PlayMenu("retry", sender);
      Shared.SetGUIObjSelected(sender, true);

      GameGlobals.IncPlayedCount();
      Deactivate();

      Action afterAd = delegate() {
        PlayAfterAd(scoreType);
        return;
      };

      #region Should Rate check may show rate

      // A due rate prompt takes the interstitial's place and runs afterAd when it quits; otherwise
      // afterAd fills two listener slots and is also passed as ShowInterstitial's second argument.
      if (RateThisAppManager.ShouldShow()) {
        RateThisAppManager.SetViewed();

        RateApp.SetQuitAction(afterAd);
        Show<RateApp>();
      }

      #endregion
      else {
        AdManager.ShowInterstitial(delegate (string state, string tag) {
          AdManager.GeneralAdListener(
            state, tag,

            null, null,
            null, 
            afterAd, afterAd,
            null, null,
            
            GameGlobals.MuteForAd, GameGlobals.UnmuteForAd
          );
        }, afterAd);
      }
    }
    
    #endregion
    
    protected override void PreDeactivate() {
      // Clears the visuals of the menu transform when the menu is deactivated.
      Transform t = GetTransformInstance();
      Shared.DoGUIObjectClear(t);
    }

    // Static Methods
    #region Static Methods

    public static void SetExtendAction(Action action) {
      _extendAction = action;
    }

    #endregion
  }

}
