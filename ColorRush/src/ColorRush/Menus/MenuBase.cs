using System;
using System.Collections.Generic;

using UnityEngine;

using ColorRush;
using ColorRush.Objects;

namespace ColorRush.Menus {
  /// <summary>
  /// One instance per menu type, on a scene object named after the type. Showing a menu makes a
  /// copy of its prefab; its Update and coroutines run while it is shown.
  /// </summary>
  public abstract class MenuBase : MonoBehaviour {

    private static readonly Dictionary<Type, MenuBase> _menus = new Dictionary<Type, MenuBase>();

    private readonly Dictionary<string, Action<GUIHit>> _triggers = new Dictionary<string, Action<GUIHit>>();
    private GameObject _instance;

    #region Setup functions

    public abstract string PrefabString { get; }

    public virtual GameState State {
      get {
        return GameState.UNKNOWN;
      }
    }

    public virtual Color? BackgroundColor {
      get {
        return null;
      }
    }

    protected virtual void RegisterButtons() {}
    protected virtual void FillGUI() {}
    protected virtual void ActivateEx() {}
    protected virtual void PreDeactivate() {}
    protected virtual void Update() {}

    protected void RegisterButtonTrigger(string id, Action<GUIHit> handler) {
      _triggers[id] = handler;
    }

    protected Transform GetTransformInstance() {
      return _instance.transform;
    }

    #endregion

    #region Activation and Deactivation

    /// <summary>
    /// A menu already shown is closed first, so it never holds two prefab copies.
    /// </summary>
    public static T Show<T>() where T : MenuBase {
      MenuBase menu;
      if (!_menus.TryGetValue(typeof(T), out menu) || menu == null) {
        menu = new GameObject(typeof(T).Name).AddComponent<T>();
        _menus[typeof(T)] = menu;
      }

      menu.Deactivate();
      menu.gameObject.SetActive(true);
      menu._instance = Instantiate(Resources.Load<GameObject>(menu.PrefabString));
      menu._triggers.Clear();
      menu.RegisterButtons();

      if (menu.BackgroundColor.HasValue)
        Camera.main.backgroundColor = menu.BackgroundColor.Value;

      menu.FillGUI();
      menu.ActivateEx();
      return (T)menu;
    }

    public static void DeactivateInstance<T>() where T : MenuBase {
      MenuBase menu;
      if (_menus.TryGetValue(typeof(T), out menu) && menu != null)
        menu.Deactivate();
    }

    /// <summary>
    /// Deactivating the menu's object also stops its coroutines.
    /// </summary>
    public void Deactivate() {
      if (_instance == null)
        return;

      PreDeactivate();
      Destroy(_instance);
      _instance = null;
      gameObject.SetActive(false);
    }

    #endregion

    #region Buttons and Sounds

    /// <summary>
    /// Runs the handlers that the shown menus registered under the button's name.
    /// </summary>
    public static void TriggerButton(GUIHit sender) {
      foreach (MenuBase menu in new List<MenuBase>(_menus.Values)) {
        Action<GUIHit> handler;
        if (menu != null && menu._instance != null && menu._triggers.TryGetValue(sender.name, out handler))
          handler(sender);
      }
    }

    protected void PlayMenu(string soundId, GUIHit sender) {
      GameGlobals.SoundEffectManager.PlayLinkWithID(soundId);
    }

    protected void PlayMenuBack(GUIHit sender) {
      PlayMenu("menuBack", sender);
    }

    #endregion
  }

}
