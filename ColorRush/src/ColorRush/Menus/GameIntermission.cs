using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ColorRush;

namespace ColorRush.Menus {
  /// <summary>
  /// Shows a row of stages ("Ready?", "GO!"), each with its text, colour, size and sound for its
  /// time, then closes and runs the finish action.
  /// </summary>
  public class GameIntermission : MenuBase {

    public enum StageSize { Small, Medium, Large }

    private static List<string> _texts;
    private static List<string> _sounds;
    private static List<float> _times;
    private static List<Color> _colors;
    private static List<StageSize> _sizes;
    private static Action _finishAction;

    public override string PrefabString {
      get {
        return "GUI/GameIntermission";
      }
    }

    protected override void ActivateEx() {
      StartCoroutine(ShowStages());
    }

    /// <summary>
    /// Small is the text's own size; Medium and Large are 1.5 and 2 times that.
    /// </summary>
    private IEnumerator ShowStages() {
      TextMesh text = ObjectRegister.Get<TextMesh>("gameIntermission.text");

      for (int i = 0; i < _texts.Count; ++i) {
        text.text = _texts[i];
        text.color = _colors[i];
        text.transform.localScale = Vector3.one * (1f + 0.5f * (int)_sizes[i]);
        GameGlobals.SoundEffectManager.PlayLinkWithID(_sounds[i]);
        yield return new WaitForSeconds(_times[i]);
      }

      Deactivate();
      if (_finishAction != null)
        _finishAction();
    }

    public static void SetStages(List<string> texts, List<string> sounds, List<float> times, List<Color> colors, List<StageSize> sizes) {
      _texts = texts;
      _sounds = sounds;
      _times = times;
      _colors = colors;
      _sizes = sizes;
    }

    public static void SetFinishAction(Action action) {
      _finishAction = action;
    }
  }

}
