using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// The prize wheel in the bonus panel: the wheel (Roulette, with its tween), the spin and close
	/// buttons, the prize popup, RouletteManager with its prize prefab and RewardManager.
	/// </summary>
	public static class MainRoulette
	{
		public static void Build()
		{
			GameObject panel = MainScene.BonusPanel;
			Kit.Obj("RewardManager").AddComponent<RewardManager>();

			GameObject wheel = Kit.Widget<UI2DSprite>("Roulette", panel, 0, 100, 600, 600).gameObject;
			Roulette roulette = wheel.AddComponent<Roulette>();
			TweenRotation tween = wheel.AddComponent<TweenRotation>();
			tween.duration = 4;
			tween.enabled = false;
			roulette.rollSound = Kit.Clip("Roll", 4);
			roulette.getRewardSound = Kit.Clip("Reward", 1);

			roulette.theButton = Kit.Button("Spin", panel, 0, -400, roulette.ApplyRotation).GetComponent<Collider>();
			// Closing mid-spin pays the prize first; OpenBonusPanel then hides the panel.
			roulette.btnClose = Kit.Button("Close", panel, 300, 560, roulette.StopRouletteAndGivePrize);
			OpenBonusPanel close = roulette.btnClose.gameObject.AddComponent<OpenBonusPanel>();
			close.bonusPanel = panel;

			roulette.prizePopup = Kit.Obj("PrizePopup", panel, false);
			roulette.prizeTxt = Kit.Label("Text", roulette.prizePopup, "", 0, -80);
			roulette.prizePic = Kit.Widget<UI2DSprite>("Picture", roulette.prizePopup);

			// The manager stays outside the hidden panel so the prizes are placed when the scene starts.
			RouletteManager manager = Kit.Obj("RouletteManager").AddComponent<RouletteManager>();
			manager.roulette = roulette;
			GameObject prize = Kit.Obj("Prize");
			RoulettePrize info = prize.AddComponent<RoulettePrize>();
			info.portrait = Kit.Widget<UI2DSprite>("Sprite", prize, 0, 180, 80, 80);
			info.text = Kit.Label("Label", prize, "", 0, 240);
			manager.prefab = Host.Prefab(prize);
			RewardManager.RewardType[] types = { RewardManager.RewardType.Coins, RewardManager.RewardType.Hints };
			manager.items = new RouletteManager.RouletteItem[4];
			for (int i = 0; i < manager.items.Length; i++) {
				RewardManager.RewardType type = types[i % 2];
				manager.items[i] = new RouletteManager.RouletteItem { type = type, sprite = Kit.BlankSprite(type.ToString()) };
			}
		}
	}
}
