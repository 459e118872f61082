/*
 * Defines the title menu from the GUI/Title prefab. Both registered buttons deactivate the title
 * first. Play clears GameModes.PlayLaunched and hands a Classic round to GameOver.PlayAfterAd,
 * while modes shows the GameModes menu in its place.
 */
using UnityEngine;

using ColorRush;
using ColorRush.Objects;

namespace ColorRush.Menus {
  /// <summary>
  /// The first menu: play starts a classic round, modes opens the mode picker.
  /// </summary>
  public class Title : MenuBase {

    public override string PrefabString {
      get {
        return "GUI/Title";
      }
    }

    protected override void RegisterButtons() {
      RegisterButtonTrigger("title.play", TriggerPlay);
      RegisterButtonTrigger("title.modes", TriggerModes);
    }

    private void TriggerPlay(GUIHit sender) {
      Deactivate();
      GameModes.PlayLaunched = false;
      GameOver.PlayAfterAd(GameScoreType.Classic);
    }

    private void TriggerModes(GUIHit sender) {
      Deactivate();
      MenuBase.Show<GameModes>();
    }

    /// <summary>
    /// Not registered in RegisterButtons; it opens a mail draft whose subject is the encoded word
    /// Feedback, a space and the application version.
    /// </summary>
    public static void TriggerEmail(GUIHit sender) {
      Application.OpenURL("mailto:support@game-server.example?subject=Feedback%20" + Application.version);
    }
  }

}
