using UnityEngine;
using ColorRush.Objects;

namespace ColorRush
{
	/// <summary>
	/// GUI helpers shared by the menus.
	/// </summary>
	public static class Shared
	{
		static float _moneyAdjustHideTime;

		static public void SetGUIObjSelected(GUIHit hit, bool selected)
		{
			if (hit != null)
				hit.Selected = selected;
		}

		static public void DoGUIObjectShow(Transform t)
		{
			t.SetActiveSafe(true);
		}

		static public void DoGUIObjectShow(GameObject obj)
		{
			obj.SetActiveSafe(true);
		}

		static public void DoGUIObjectClear(Transform t)
		{
			t.SetActiveSafe(false);
		}

		static public void DoGUIObjectClear(GameObject obj)
		{
			obj.SetActiveSafe(false);
		}

		/// <summary>
		/// Called each frame by a menu that shows the coins; it also hides the money adjustment
		/// once its time is up.
		/// </summary>
		static public void UpdateMoney()
		{
			ObjectRegister.Get<TextMesh>("shared.moneyText").SetTextSafe(GameEconManager.GetMoney().ToString());

			if (Time.time >= _moneyAdjustHideTime)
				ObjectRegister.Get<TextMesh>("shared.moneyAdjustText").SetActiveSafe(false);
		}

		/// <summary>
		/// Shows "+amount", followed by the doubler mark when doubled, for the given seconds.
		/// </summary>
		static public void ShowMoneyAdjustment(int amount, bool doubled, float seconds)
		{
			TextMesh text = ObjectRegister.Get<TextMesh>("shared.moneyAdjustText");
			text.SetActiveSafe(true);
			text.SetTextSafe("+" + amount + (doubled ? " " + GameEconManager.GetDoublerString(true) : string.Empty));
			_moneyAdjustHideTime = Time.time + seconds;
		}
	}
}
