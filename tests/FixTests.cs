/*
 * Drives a race through the Play helpers and checks the score multiplier label, scoring after a
 * crash, the nitro bar, distance counting and object pooling against the engine's shared statics.
 * Each test begins at Play.Race, so it starts fresh with the prefs file deleted and the race
 * already running.
 */
using UnityEngine;
using Xunit;

public class FixTests
{
	[Fact]
	public void TheMultiplierIsShownOnceTheSpeedPassesTheStartSpeed()
	{
		Play.Race();
		Assert.True(Player.Touch("Nitro", "OnPress", true));
		Player.Frames(60);
		// Sixty frames of held nitro lift the speed past the start speed, so the multiplier must
		// exceed one, and the GameUI field and the label text must both show that same value.
		Assert.True(Global.m_scoreMultiFactor > 1);
		Assert.Equal(Global.m_scoreMultiFactor, GameUI.Instance.scoreTimes);
		Assert.Equal("x" + Global.m_scoreMultiFactor, Play.UI("GameUI/ScoreTimes").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AfterACrashAtAHigherMultiplierTheScoreCountsTheDistanceOnce()
	{
		Game game = Play.Race();
		Assert.True(Player.Touch("Nitro", "OnPress", true));
		Player.Frames(90);
		// Ninety frames of nitro reach a multiplier of 6, the same top value the race tests expect
		// at speed 300.
		Assert.Equal(6, GameUI.Instance.scoreTimes);
		Play.Place("Item/Obstacle");
		Player.Frames(1);
		// Waits through the crash and reset until the car is back in the start state, where the
		// label must have dropped back to x1.
		Play.Until(() => game.state == Game.ST_START);
		Assert.Equal("x1", Play.UI("GameUI/ScoreTimes").GetComponent<UILabel>().text);
		float score = Global.m_score, distance = Global.m_distance;
		Player.Frames(12);
		Assert.True(Global.m_distance > distance);
		// Over 12 frames the score must grow by exactly the distance gained, to two decimals, so
		// each unit of distance adds one point and is not multiplied or counted twice.
		Assert.Equal(Global.m_distance - distance, Global.m_score - score, 2);
	}

	[Fact]
	public void TheNitroBarDrainsWhileBoostingAndRefillsAfter()
	{
		Play.Race();
		UISlider bar = Play.UI("GameUI/Nos").GetComponent<UISlider>();
		Player.Touch("Nitro", "OnPress", true);
		Player.Frames(60);
		float boosted = bar.value;
		// After 60 held frames the bar must read between 0.8 and 0.9, and 60 frames after release
		// it must have climbed above that reading.
		Assert.InRange(boosted, 0.8f, 0.9f);
		Player.Touch("Nitro", "OnPress", false);
		Player.Frames(60);
		Assert.True(bar.value > boosted);
	}

	[Fact]
	public void TheDistanceCountsEveryFrame()
	{
		Game game = Play.Race();
		float z = game.mycarTrans.position.z, distance = Global.m_distance;
		Player.Frames(12);
		// The distance counter must match the car's forward travel along z, to two decimals.
		Assert.Equal(game.mycarTrans.position.z - z, Global.m_distance - distance, 2);
	}

	[Fact]
	public void ARecycledObjectIsHandedOutAgain()
	{
		Game game = Play.Race();
		Transform coin = game.getObj("Item/Coin");
		// Recycling must deactivate the object, and the next request for the same path must return
		// that same Transform rather than a new one.
		game.recycleObj(coin);
		Assert.False(coin.gameObject.activeSelf);
		Assert.Same(coin, game.getObj("Item/Coin"));
	}
}
