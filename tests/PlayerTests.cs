// The player's health and the timed power-ups, on the plane the Game scene flies in.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test enters the Game scene through StartGame, waits out the fly-in, then drives the
/// Player's health and power-up timers directly and reads health, flags and counted broadcasts.
/// Timed checks advance game time with RunGameTime and compare times within a frame's tolerance.
/// </summary>
public class PlayerTests : GameTest
{
	Player player;

	public PlayerTests()
	{
		player = StartGame().playerData;
		// The fly-in refills health and ends in Idle.
		RunGameTime(3.5f);
	}

	[Fact]
	public void InvincibilityIgnoresDamage()
	{
		player.StartInvincibility(30f);
		player.UpdateHealth(-40f);

		Assert.Equal(100f, player.health);
	}

	[Fact]
	public void HealthFloorsAtZeroAndThePlayerDiesOnce()
	{
		System.Func<int> deaths = Count<GameObject>("PlayerDie");
		float[] healths = new float[3];
		for(int i = 0; i < 3; i++)
		{
			player.UpdateHealth(-60f);
			healths[i] = player.health;
		}

		// 100 - 60 = 40; 40 - 60 floors at 0; a third hit at 0 stays at 0 and does not broadcast
		// PlayerDie again.
		Assert.Equal(new float[]{40f, 0f, 0f}, healths);
		Assert.Equal(1, deaths());
	}

	[Fact]
	public void GainIsCappedAtTheOriginalHealth()
	{
		player.UpdateHealth(-30f);
		player.UpdateHealth(50f);

		Assert.Equal(100f, player.health);
	}

	[Fact]
	public void DoubleDamageWarnsFiveSecondsBeforeItStops()
	{
		float start = Time.time, warned = 0f, stopped = 0f;
		Messenger.AddListener<float>("PlayerDoubleDamageAboutToStop", delegate(float left) { warned = Time.time - start; });
		Messenger.AddListener("PlayerDoubleDamageStop", delegate() { stopped = Time.time - start; });

		// The timer ticks every half second from the pick-up on.
		player.StartDoubleDamage(8f);
		RunGameTime(9f);

		// For an 8 s pick-up the test expects the stop at 7.5 s and the warning 5 s before it, at
		// 2.5 s.
		Assert.Equal(new float[]{2.5f, 7.5f}, new float[]{warned, stopped}, new FloatNear(0.05f));
		Assert.Equal(1f, player.damageMultiplier);
	}

	[Fact]
	public void SecondPickUpRestartsTheTimer()
	{
		System.Func<int> stops = Count("PlayerInvincibilityStop");
		player.StartInvincibility(8f);
		RunGameTime(4f);
		// The second pick-up at 4 s restarts the 8 s, so god mode holds at 9 s and has ended by 13
		// s with a single stop broadcast.
		player.StartInvincibility(8f);

		RunGameTime(5f);
		Assert.True(player.godMode);
		RunGameTime(4f);
		Assert.Equal(new object[]{false, 1}, new object[]{player.godMode, stops()});
	}
}
