using UnityEngine;

using ColorRush;
using ColorRush.Objects;

using GameProgress;

namespace ColorRush.Menus {
  /// <summary>
  /// The running round: a classic round's time and clock run each frame until it is over, then
  /// the game-over menu shows once; taking the extend lets play go on.
  /// </summary>
  public class Playing : MenuBase {

    private bool _gameOverShown = false;

    public override string PrefabString {
      get {
        return "GUI/Playing";
      }
    }

    protected override void RegisterButtons() {
      RegisterButtonTrigger("playing.pause", TriggerPause);
    }

    protected override void ActivateEx() {
      _gameOverShown = false;
    }

    protected override void Update() {
      GameScore score = GameManager.ActiveScore;

      // A paused classic round still updates its clock, which silences the warning, while its
      // time stands still.
      if (score.GameScoreType == GameScoreType.Classic) {
        if (!score.Pause)
          score.Tick(Time.deltaTime);
        GameClockManager.Update();
      }

      if (score.Pause)
        return;

      if (score.IsOver && !_gameOverShown) {
        _gameOverShown = true;
        GameOver.SetExtendAction(delegate() {
          _gameOverShown = false;
        });
        MenuBase.Show<GameOver>();
      }
    }

    private void TriggerPause(GUIHit sender) {
      GameManager.ActiveScore.Pause = true;
      GamePaused.SetResumeAction(delegate() {
        GameManager.ActiveScore.Pause = false;
      });
      MenuBase.Show<GamePaused>();
    }
  }

}
