/*
 * Opens the store menu when the money control fires; the sender is ignored.
 */
using ColorRush.Objects;

namespace ColorRush.Menus {
  static class BoxesMode {

    public static void TriggerMoney(GUIHit sender) {
      MenuBase.Show<Store>();
    }
  }

}
