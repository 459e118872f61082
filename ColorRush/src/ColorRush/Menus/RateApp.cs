/*
 * Handlers are registered by button name each time the prompt is shown, and the rate handler ends
 * by calling the later handler, so both buttons mark the sender selected, close the menu and run
 * the stored quit action.
 */
using System;

using UnityEngine;

using ColorRush;
using ColorRush.Objects;

namespace ColorRush.Menus {
  /// <summary>
  /// Asks for a rating. Rate opens the store page, later only closes; either way the quit action runs.
  /// </summary>
  class RateApp : MenuBase {

    public const string RegisterPrefix = "rateApp.";

    private const string StoreUrl = "https://store.example/apps/details?id=com.example.game";

    /// <summary>
    /// Static, so an action set once stays for later shows until replaced; while null, closing runs
    /// nothing more.
    /// </summary>
    private static Action _quitAction = null;

    public override string PrefabString {
      get {
        return "GUI/RateApp";
      }
    }

    protected override void RegisterButtons() {
      RegisterButtonTrigger("rateApp.rate", TriggerRate);
      RegisterButtonTrigger("rateApp.later", TriggerLater);
    }

    private void TriggerRate(GUIHit sender) {
      Application.OpenURL(StoreUrl);
      TriggerLater(sender);
    }

    private void TriggerLater(GUIHit sender) {
      Shared.SetGUIObjSelected(sender, true);
      Deactivate();

      if (_quitAction != null)
        _quitAction();
    }

    public static void SetQuitAction(Action action) {
      _quitAction = action;
    }
  }

}
