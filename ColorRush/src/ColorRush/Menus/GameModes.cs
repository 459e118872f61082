using UnityEngine;

using ColorRush;
using ColorRush.Objects;

namespace ColorRush.Menus {
  /// <summary>
  /// Mode picker: starts a classic or a timeless round.
  /// </summary>
  public class GameModes : MenuBase {

    /// <summary>
    /// Set when a round is started here, so quitting it comes back here instead of the title.
    /// </summary>
    public static bool PlayLaunched = false;

    public override string PrefabString {
      get {
        return "GUI/GameModes";
      }
    }

    protected override void RegisterButtons() {
      RegisterButtonTrigger("gameModes.classic", TriggerClassic);
      RegisterButtonTrigger("gameModes.timeless", TriggerTimeless);
    }

    private void TriggerClassic(GUIHit sender) {
      Launch(GameScoreType.Classic);
    }

    private void TriggerTimeless(GUIHit sender) {
      Launch(GameScoreType.Timeless);
    }

    private void Launch(GameScoreType scoreType) {
      Deactivate();
      PlayLaunched = true;
      GameOver.PlayAfterAd(scoreType);
    }
  }

}
