/*
 * Pause overlay over a running game. The resume button runs the static ResumeAction, if
 * SetResumeAction stored one, and then closes the menu, while taps on the background catcher are
 * only logged.
 */
using System;

using UnityEngine;

using ColorRush;
using ColorRush.Menus;
using ColorRush.Objects;

namespace ColorRush.Menus {
  class GamePaused : MenuBase {
    
    public const string RegisterPrefix = "gamePaused.";
    
    /// <summary>
    /// Public and static, so it stays set across instances until replaced; when null, resuming only
    /// closes the overlay.
    /// </summary>
    public static Action ResumeAction;

    #region Setup functions

    public override string PrefabString {
      get { 
        return "GUI/GamePaused";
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

    protected override void RegisterButtons() {
      RegisterButtonTrigger("gamePaused.resume", TriggerResume);
      RegisterButtonTrigger("gamePaused.backgroundCatch", TriggerBackground);
    }

    private void TriggerBackground(GUIHit sender) {
      Debug.Log("Background pressed!");
    }

    #endregion

    private void TriggerResume(GUIHit sender) {
      Shared.SetGUIObjSelected(sender, true);
      
      if (ResumeAction != null)
        ResumeAction();
      
      Deactivate();
    }

    #region Activation and Deactivation

    protected override void ActivateEx() {
      // Shows the menu transform on activation, matching the clear done in PreDeactivate.
      Transform t = GetTransformInstance();
      Shared.DoGUIObjectShow(t);
    }

    protected override void PreDeactivate() {
      Transform t = GetTransformInstance();
      Shared.DoGUIObjectClear(t);
    }

    #endregion

    #region Static Methods

    public static void SetResumeAction(Action action) {
      ResumeAction = action;
    }

    #endregion
  }

}
