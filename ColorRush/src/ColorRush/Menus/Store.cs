/*
 * Defines the store menu, built from the GUI/Store prefab; its one registered button, store.close,
 * closes it.
 */
using UnityEngine;

using ColorRush;
using ColorRush.Objects;

namespace ColorRush.Menus {
  /// <summary>
  /// The coin store; it only closes.
  /// </summary>
  class Store : MenuBase {

    public const string RegisterPrefix = "store.";

    public override string PrefabString {
      get {
        return "GUI/Store";
      }
    }

    protected override void RegisterButtons() {
      RegisterButtonTrigger("store.close", TriggerClose);
    }

    private void TriggerClose(GUIHit sender) {
      // The sender is marked selected before the menu is deactivated, and the same sender is then
      // passed to PlayMenuBack.
      Shared.SetGUIObjSelected(sender, true);
      Deactivate();
      PlayMenuBack(sender);
    }
  }

}
