/*
 * Plays levels through InGame and checks their objects by forcing collisions and triggers with
 * commands. It then reads object activity, rigidbody velocities, animations and achievement
 * counts. R restarts a level and resets its objects, while Open reloads a level after an option
 * change so the new setting takes effect.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The level's objects: TNT and fuses, steam vents, the island, the stars, the platform, the
/// achievements counted in play, and each world's scenery and song.
/// </summary>
public class LevelObjectTests : InGame {
	[Fact]
	public void TntGoesOffOnContactSetsOffItsNeighbourAndAFuseLightsTheNearest() {
		Enter(0, 1);
		Play();
		Explosive[] tnt = (Explosive[])Object.FindObjectsOfType(typeof(Explosive));
		Run("collide Crate Fuse");
		// The crate hitting the fuse sets off the first TNT at once. The second goes off only
		// during the 0.2 s run, from the first one's blast.
		Assert.False(tnt[0].gameObject.active);
		Assert.True(tnt[1].gameObject.active);
		Assert.True(tnt[0].GetComponentInChildren<SmokeScript>().particleEmitter.emit);
		Run("run 0.2");
		Assert.False(tnt[1].gameObject.active);
		Assert.True(Level.explodedCrate);
		Assert.False(Level.failed);

		// R and the 3.6 s restart countdown bring both blocks back and clear explodedCrate.
		Run("key R", "run 3.6");
		Assert.True(tnt[0].gameObject.active && tnt[1].gameObject.active);
		Assert.False(Level.explodedCrate);
		Run("collide Platform TNT");
		Assert.False(tnt[0].gameObject.active);
	}

	[Fact]
	public void SteamVentsPushWhileTheirTriggerOrTimerHasThemOn() {
		Enter(0, 2);
		Play();
		Rigidbody platform = Get("/Platform").rigidbody;
		SteamBlock vent = Get("Steam Vent").GetComponent<SteamBlock>();
		Run("trigger Platform \"Steam Vent\"");
		float before = platform.velocity.y;
		Run("run 0.5");
		Assert.True(platform.velocity.y < before);

		// The platform's thruster inside too: the body leaves only when both have left.
		Run("trigger Platform \"Vent Trigger\"", "trigger ThrusterLeftBackShape \"Vent Trigger\"");
		Assert.True(vent.isActive);
		before = platform.velocity.y;
		Run("run 0.5");
		Assert.True(platform.velocity.y > before);
		Run("untrigger Platform \"Vent Trigger\"");
		Assert.True(vent.isActive);
		Run("untrigger ThrusterLeftBackShape \"Vent Trigger\"");
		Assert.False(vent.isActive);

		Open(0, 5);
		Play();
		vent = Get("Steam Vent").GetComponent<SteamBlock>();
		Assert.Null(Get("Vent Trigger"));
		// This vent has no trigger, so its timer alone switches it on and off during play.
		Run("run 2.8");
		Assert.True(vent.isActive);
		Run("run 0.3");
		Assert.False(vent.isActive);
		Run("run 2");
		Assert.True(vent.isActive);

		// A timed vent that starts off waits its off time first.
		vent.defaultAction = false;
		Run("key R", "run 3.1", "run 2.2");
		Assert.True(vent.isActive);
	}

	[Fact]
	public void TheLanternTikiManAndStarsFollowTheCrateOnTheIsland() {
		Enter(0, 0);
		Play();
		Animation tiki = Get("TikiMan").GetComponentInChildren<Animation>();
		Lantern lantern = Get("Lantern").GetComponent<Lantern>();
		Run("trigger Crate Island", "run 0.2");
		Assert.True(tiki.IsPlaying("Excited"));
		Assert.False(lantern.lanternSound.isPlaying);
		Run("run 0.3");
		Assert.True(lantern.lanternSound.isPlaying);
		Assert.Equal(lantern.SpinParticleCount, lantern.lanternEmitter.particleCount);
		Run("untrigger Crate Island", "run 0.1");
		Assert.True(tiki.IsPlaying("Idle"));

		// The count decays rather than restarting, so the win comes a little sooner.
		Run("trigger Crate Island", "run 1.2");
		Assert.Equal(GameStateGUI.GameState.Success, State);
		Assert.True(lantern.lanternEmitter.emit && tiki.IsPlaying("SuccessJump"));
		Star star = Get("Star3").GetComponent<Star>();
		Run("run 1.1");
		Assert.True(tiki.IsPlaying("SuccessDance"));
		// After the win each star is pulled toward the platform with its attractionForce, and a
		// star touching the platform is collected and switched off.
		Assert.Equal(star.attractionForce, star.GetComponent<Attraction>().pullForce);
		float distance = (star.transform.position - Get("/Platform").transform.position).magnitude;
		Run("run 0.5");
		Assert.True((star.transform.position - Get("/Platform").transform.position).magnitude < distance);
		Run("trigger Star3 Platform");
		Assert.False(star.gameObject.active);
	}

	[Fact]
	public void ThePlatformFiresTheSideOfTheKeyOrPressUnlessInvertedAndCountsAFullRoll() {
		Enter(0, 0);
		Play();
		Rigidbody platform = Get("/Platform").rigidbody;
		Run("key LeftArrow 0.3");
		Assert.True(platform.angularVelocity.z < 0f);
		platform.angularVelocity = Vector3.zero;
		// A press on the right side of the screen, x 900 of 1024, fires the opposite way from the
		// left key.
		Run("drag 900 400 0 10");
		Assert.True(platform.angularVelocity.z > 0f);

		UserData.Instance.SetBoolOption("OPTION_INVERTED", true);
		Open(0, 0);
		Play();
		platform = Get("/Platform").rigidbody;
		Run("key LeftArrow 0.3");
		// With OPTION_INVERTED on, the left key spins the platform the other way.
		Assert.True(platform.angularVelocity.z > 0f);

		// A full turn, then the win: Do A Barrel Roll.
		platform.angularVelocity = new Vector3(0f, 0f, 8f);
		Run("run 1", "trigger Crate Island", "run 1.6", "run 3");
		Assert.Equal(1, Count("9"));
	}

	[Fact]
	public void NoviceHandlingCarriesTheCrateOnThePlatformAndExpertLeavesItFree() {
		Enter(0, 0);
		Play();
		Run("key RightArrow 1");
		// Novice handling keeps the crate 2 units from the platform, even after a second of
		// thrust.
		Assert.Equal(2f, (Get("/Crate").transform.position - Get("/Platform").transform.position).magnitude, 3);

		UserData.Instance.SetBoolOption("OPTION_NOVICEHANDLING", false);
		Open(0, 0);
		Play();
		Run("key RightArrow 1");
		Assert.NotEqual(2f, (Get("/Crate").transform.position - Get("/Platform").transform.position).magnitude, 3);
	}

	[Fact]
	public void HangTenAndWeightlessTimeEarnTheirAchievements() {
		Enter(0, 0);
		Play();
		Transform platform = Get("/Platform").transform;
		platform.rotation = Quaternion.Euler(0f, 0f, 90f);
		// With the platform turned 90 degrees and inside the Rock trigger, achievement 19 arrives
		// between 4.9 and 5.1 s.
		Run("trigger Platform Rock", "run 4.9");
		Assert.Equal(0, Count("19"));
		Run("run 0.2");
		Assert.Equal(1, Count("19"));

		// A hit on the rock starts the weightless time again; hits on the platform do not.
		Run("collide Crate Rock 5", "trigger Crate Island", "run 1.6", "run 3");
		Assert.Equal(GameStateGUI.GameState.Success, State);
		Assert.Equal(0, Count("16"));
		Run("key R", "run 1");
		Play();
		Run("run 3", "collide Crate Platform 5", "trigger Crate Island", "run 1.6", "run 3");
		Assert.Equal(1, Count("16"));
	}

	[Fact]
	public void EachWorldHasItsSceneryAndSongAndTheLastLevelLeadsToTheNextWorld() {
		// Next after the win at level index 19 moves to the second campaign, and the scenery and
		// song follow.
		Enter(0, 19);
		Environment world = Get("/Environment").GetComponent<Environment>();
		// The same music source is checked after the move, so AudioManager survives the load and
		// only its clip changes.
		AudioSource music = AudioManager.Instance.GetComponents<AudioSource>()[0];
		Assert.Equal("Sky 1", world.skyMaterial.mainTexture.name);
		Assert.Equal("World 1 Theme", music.clip.name);
		Play();
		Run("trigger Crate Island", "run 1.6", "run 3", "click \"Next Button\"", "run 1");
		Assert.Equal(1, GlobalSettings.Instance.GetCurrentCampaign().campaignIndex);
		world = Get("/Environment").GetComponent<Environment>();
		Assert.Equal("Sky 2", world.skyMaterial.mainTexture.name);
		Assert.Equal("World 2 Theme", music.clip.name);
		Assert.Equal("Level 2.1", Text("Intro/Level Index"));
	}
}
