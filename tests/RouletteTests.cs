/*
 * Drives the bonus roulette in the Main scene. It checks the layout of the four prizes, a spin
 * that spends a coin and turns onto the chosen prize, and the payout at tween end or on closing
 * mid-spin. It also checks how the coin balance gates the spin button. Each spin test gets a known
 * pick from the seed set in Open. It subscribes Stopped to the static OnRouletteStopped event and
 * removes it in finally, so the handler cannot outlive the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("player")]
	public class RouletteTests
	{
		const string Wheel = "UI Root/BonusPanel/Roulette", Spin = "click UI Root/BonusPanel/Spin";
		/// <summary>
		/// Counts Stopped calls; xUnit builds a new class instance for each test, so it starts at
		/// zero every time.
		/// </summary>
		int stops;

		// The Main scene with the bonus panel opened; Random is seeded so that the spin lands on prize 2.
		(TestKit, Roulette, TweenRotation) Open()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("frames 1", "click UI Root/Menu/Bonus", "frames 1");
			Random.InitState(0);
			// With four chances of 25, the blocks are 0-24, 25-49, 50-74 and 75-99, so a first
			// draw of 50..74 selects index 2; reseeding makes the spin repeat that draw.
			Assert.InRange(Random.Range(0, 100), 50, 74);
			Random.InitState(0);
			return (kit, TestKit.Find<Roulette>(Wheel), TestKit.Find<TweenRotation>(Wheel));
		}

		void Stopped() { stops++; }

		/// <summary>
		/// Split yields one more piece than there are matches: "a play Reward b" splits into two
		/// pieces, giving 1.
		/// </summary>
		static int Count(string text, string part) { return text.Split(part).Length - 1; }

		[Fact]
		public void PrizesSitEvenlyRoundTheWheelWithEvenChancesAndRandomQuantities()
		{
			TestKit kit = new TestKit("Main");
			string printed = kit.Run("frames 1", "tree " + Wheel, "show " + Wheel + "/Prize2");
			Assert.Contains("Prize4", printed);
			Assert.Contains("euler (0.00, 0.00, 225.00)", printed);
			RoulettePrize[] prizes = TestKit.Find<Roulette>(Wheel).roulettePrizes.ToArray();
			Assert.Equal(new[] { 45f, 135f, 225f, 315f }, prizes.Select(p => p.angle));
			Assert.All(prizes, p => Assert.Equal(25, p.chance));
			Assert.All(prizes, p => Assert.True(p.num % 10 == 0 && p.num >= 100 && p.num < 2000 && p.text.text == p.num.ToString()));
			Assert.True(prizes.Select(p => p.num).Distinct().Count() > 1);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SpinTurnsToThePrizeSpendsACoinAndPaysOnceWhenTheTweenEnds()
		{
			(TestKit kit, Roulette roulette, TweenRotation tween) = Open();
			RoulettePrize prize = roulette.roulettePrizes[2];
			Roulette.OnRouletteStopped += Stopped;
			try {
				Assert.Contains("play Roll", kit.Run(Spin));
				// Four full turns plus the prize angle: for prize 2 at 225 degrees the target is
				// 1440 + 225 = 1665.
				Assert.Equal(1440 + prize.angle, tween.to.z);
				Assert.Equal(3, roulette.coins);
				Assert.False(roulette.theButton.enabled);
				// The roll lasts more than 199 frames, and the 50 frames that follow end it.
				Assert.DoesNotContain("Reward", kit.Run("frames 199"));
				Assert.True(tween.enabled);
				string printed = kit.Run("frames 50", "prefs");
				Assert.False(tween.enabled);
				// 1665 degrees leaves 225 after whole turns, compared to two decimals.
				Assert.Equal(prize.angle, tween.transform.localEulerAngles.z, 2);
				Assert.Equal(1, Count(printed, "play Reward"));
				Assert.Contains("Currency" + prize.type + " = " + prize.num, printed);
				Assert.Contains("AchieveSpinWheel = 1", printed);
				Assert.Equal(1, stops);
				Assert.Empty(Host.Errors);
			} finally {
				Roulette.OnRouletteStopped -= Stopped;
			}
		}

		[Fact]
		public void CloseMidSpinPaysAtOnceStopsTheRollAndEnablesTheButton()
		{
			(TestKit kit, Roulette roulette, TweenRotation tween) = Open();
			RoulettePrize prize = roulette.roulettePrizes[2];
			Roulette.OnRouletteStopped += Stopped;
			try {
				string printed = kit.Run(Spin, "frames 50", "click UI Root/BonusPanel/Close");
				Assert.Contains("stop Roll", printed);
				Assert.Contains("Reward: " + prize.num + " " + prize.type, printed);
				Assert.True(roulette.theButton.enabled);
				Assert.False(tween.enabled);
				// Later frames must not pay a second time, though the prize was already saved at
				// close.
				printed = kit.Run("frames 250", "prefs");
				Assert.DoesNotContain("Reward:", printed);
				Assert.Contains("Currency" + prize.type + " = " + prize.num, printed);
				Assert.Equal(1, stops);
				// The last coin spent, the button stays off.
				for (int i = 0; i < 3; i++) kit.Run("click UI Root/Menu/Bonus", Spin, "frames 50", "click UI Root/BonusPanel/Close");
				Assert.Equal(0, roulette.coins);
				Assert.False(roulette.theButton.enabled);
				Assert.Empty(Host.Errors);
			} finally {
				Roulette.OnRouletteStopped -= Stopped;
			}
		}

		[Fact]
		public void AddCoinReenablesTheSpinButtonOnAPositiveBalance()
		{
			(TestKit kit, Roulette roulette, _) = Open();
			// After a spin ends on its own, the button stays off, so the second click is refused.
			Assert.Contains("takes no clicks", kit.Run(Spin, "frames 201", Spin));
			// The balance goes from 3 to -2, which keeps the button off; adding 3 brings it to 1
			// and a spin plays again.
			roulette.AddCoin(-5);
			Assert.False(roulette.theButton.enabled);
			roulette.AddCoin(3);
			Assert.Equal(1, roulette.coins);
			Assert.Contains("play Roll", kit.Run(Spin));
		}

		[Fact]
		public void ARollPastTheChancesSumGivesPrizeZero()
		{
			(TestKit kit, Roulette roulette, TweenRotation tween) = Open();
			// The chances now sum to 40, while the seeded roll is 50..74, past every block, so the
			// wheel aims at prize 0.
			roulette.roulettePrizes.ForEach(p => p.chance = 10);
			kit.Run(Spin);
			Assert.Equal(1440 + roulette.roulettePrizes[0].angle, tween.to.z);
		}
	}
}
