/*
 * Drives the example host with typed lines and checks the status line, the objects Engine holds
 * and what was printed, for both racing scenes and the main menu. The constructor clears
 * PlayerPrefs, the Unity ad flag and the interstitial holder, and points Console at a fresh
 * StringWriter, so each test counts only its own prints. Because each line ends with a zero-length
 * frame, a loaded scene has run Awake and Start before its status is read. Time.timeScale and
 * Host.clock are static and not reset here, so a test starts from whatever the previous one left.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays typed lines through the example host, as a user would, and reads its status line.</summary>
public class JobTests
{
	/// <summary>
	/// Collects everything printed during one test.
	/// </summary>
	readonly StringWriter printed = new StringWriter();

	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Advertisement.ready = false;
		GoogleMobileAdsScript.Instance = new GoogleMobileAdsScript();
		Console.SetOut(printed);
	}

	/// <summary>
	/// ToList forces every line to run in order; Last on the bare Select could compute only the
	/// final element.
	/// </summary>
	static string Play(params string[] lines) => lines.Select(Host.Run).ToList().Last();
	/// <summary>
	/// Searches all objects, hidden ones included, and throws if the name is absent.
	/// </summary>
	static GameObject Named(string name) => Engine.objects.First(g => g.name == name);
	/// <summary>
	/// Counts printed lines starting with the text, so a message printed twice counts 2.
	/// </summary>
	int Printed(string text) => printed.ToString().Split('\n').Count(l => l.StartsWith(text));

	[Fact]
	public void JeepLevelStarts()
	{
		// Starting from 0 checks that loading the level itself sets time back to 1.
		Time.timeScale = 0;
		var status = Play("load JeepLevel");
		// The trailing space keeps timeScale=0 from also matching timeScale=0.2.
		Assert.Contains("timeScale=1 ", status);
		Assert.Contains("turbo=turbo1", status);
		Assert.Contains("headlight=off", status);
	}

	[Theory]
	[InlineData("JeepLevel")]
	[InlineData("DesertLevel")]
	public void TurboAddsTorqueUntilPressedAgain(string scene)
	{
		// One press raises torque from 500 to 1500 and swaps the sprite; a second press restores
		// both.
		var boosted = Play("load " + scene, "Turbo");
		Assert.Contains("turbo=turbo2", boosted);
		Assert.Contains("torque=1500", boosted);
		var back = Play("Turbo");
		Assert.Contains("turbo=turbo1", back);
		Assert.Contains("torque=500", back);
	}

	[Theory]
	[InlineData("JeepLevel")]
	[InlineData("DesertLevel")]
	public void SoundMutesEverythingUntilPressedAgain(string scene)
	{
		// Status lists active objects only, so music=on vanishes while the AudioController object
		// is inactive; mute=False is checked across every AudioSource at once.
		var muted = Play("load " + scene, "Sound");
		Assert.Contains("sound=sound2", muted);
		Assert.DoesNotContain("mute=False", muted);
		Assert.DoesNotContain("music=on", muted);
		var back = Play("Sound");
		Assert.Contains("sound=sound1", back);
		Assert.DoesNotContain("mute=True", back);
		Assert.Contains("music=on", back);
	}

	[Fact]
	public void HeadLightTurnsOnUntilPressedAgain()
	{
		var on = Play("load JeepLevel", "HeadLight");
		Assert.Contains("headLight=headLight2", on);
		Assert.Contains("headlight=on", on);
		var off = Play("HeadLight");
		Assert.Contains("headLight=headLight1", off);
		Assert.Contains("headlight=off", off);
	}

	[Fact]
	public void JeepPauseStopsTimeAndPausesAgainAfterResume()
	{
		// Pausing after a resume must show the panel again, not only stop time.
		Assert.Contains("timeScale=0 ", Play("load JeepLevel", "Paused"));
		var resumed = Play("Resume");
		Assert.Contains("timeScale=1 ", resumed);
		Assert.DoesNotContain("[gamePausedPanel]", resumed);
		var again = Play("Paused");
		Assert.Contains("timeScale=0 ", again);
		Assert.Contains("[gamePausedPanel]", again);
	}

	[Fact]
	public void DesertPauseSlowsTimeBehindThePanelAndPausesAgainAfterResume()
	{
		// The desert pause slows time to 0.2 and hides PlayCanvas instead of stopping time.
		var paused = Play("load DesertLevel", "Paused");
		Assert.Contains("timeScale=0.2 ", paused);
		Assert.Contains("[gamePausedPanel]", paused);
		Assert.DoesNotContain("[PlayCanvas]", paused);
		var resumed = Play("Resume");
		// This also checks the canvas comes first after the time scale in the status line.
		Assert.Contains("timeScale=1 [PlayCanvas]", resumed);
		Assert.DoesNotContain("[gamePausedPanel]", resumed);
		Assert.Contains("[gamePausedPanel]", Play("Paused"));
	}

	[Fact]
	public void JeepLevelCompletePlaysItsClipThenStopsTimeAndSavesProgress()
	{
		// Finishing level 2 with a record of 2 raises it to 3; the panel is absent after 109
		// frames and present after 110, so its delay ends between 10.9 s and 11 s.
		var playing = Play("set StartJeepLevel 2", "set JeepLevelCompleted 2", "load JeepLevel", "LevelComplete", "wait 10.9");
		Assert.Contains("playing=levelComplete", playing);
		Assert.False(Named("GUI_Manager").GetComponent<AudioSource>().loop);
		Assert.DoesNotContain("[levelCompletePanel]", playing);
		var done = Play("wait 0.1");
		Assert.Contains("timeScale=0 ", done);
		Assert.Contains("[levelCompletePanel]", done);
		Assert.Equal(3, PlayerPrefs.GetInt("JeepLevelCompleted"));
	}

	[Theory]
	[InlineData(1, 3, 4, 3)]
	[InlineData(2, 3, 3, 4)]
	[InlineData(1, 2, 3, 3)]
	public void DesertLevelCompleteSavesTheModesProgressOnlyFromTheFurthestLevel(int mode, int level, int circle, int checkpoint)
	{
		// Rows: mode 1 at level 3 raises Circle to 4, mode 2 at level 3 raises Checkpoint to 4,
		// and level 2 below the record 3 leaves both at 3.
		var playing = Play($"set ModeVal {mode}", $"set StartJeepDesertLevel {level}", "set CircleLevelCompleted 3", "set CheckpointLevelCompleted 3", "load DesertLevel", "LevelComplete", "wait 4.9");
		Assert.Contains("playing=levelComplete", playing);
		Assert.DoesNotContain("[levelCompletePanel]", playing);
		var done = Play("wait 0.1");
		Assert.Contains("timeScale=0.2 ", done);
		Assert.Contains("[levelCompletePanel]", done);
		Assert.Equal(circle, PlayerPrefs.GetInt("CircleLevelCompleted"));
		Assert.Equal(checkpoint, PlayerPrefs.GetInt("CheckpointLevelCompleted"));
	}

	[Theory]
	[InlineData("JeepLevel", "timeScale=0 ")]
	[InlineData("DesertLevel", "timeScale=0.2 ")]
	public void GameOverShowsItsPanelAfterTheWait(string scene, string time)
	{
		// With GameOver 3 the panel is absent after 29 frames and present after 30.
		Assert.DoesNotContain("[gameOverPanel]", Play("load " + scene, "GameOver 3", "wait 2.9"));
		var over = Play("wait 0.1");
		Assert.Contains(time, over);
		Assert.Contains("[gameOverPanel]", over);
	}

	[Theory]
	[InlineData("JeepLevel", "wait 3.9", "timeScale=0 ")]
	[InlineData("DesertLevel", "wait 1.9", "timeScale=0.2 ")]
	public void TimeOverShowsItsPanelAfterItsDelay(string scene, string wait, string time)
	{
		// The time-over delay ends within the last 0.1 s: about 4 s in the Jeep scene and about 2
		// s in the desert.
		Assert.DoesNotContain("[timeOverPanel]", Play("load " + scene, "TimeOver", wait));
		var over = Play("wait 0.1");
		Assert.Contains(time, over);
		Assert.Contains("[timeOverPanel]", over);
		Assert.DoesNotContain("[PlayCanvas]", over);
	}

	[Fact]
	public void PanelsReplayTheSceneOrGoToTheMenu()
	{
		// Replay rebuilds the scene, so the turbo's 1500 is back to the built 500.
		Assert.Contains("torque=500", Play("load JeepLevel", "Turbo", "Replay"));
		Assert.Contains("Level1=unlocked", Play("NextLevel"));
		Assert.Equal("On", PlayerPrefs.GetString("JeepLevelsPanel"));
		Assert.Contains("Level1=unlocked", Play("load DesertLevel", "Home"));
	}

	[Fact]
	public void StoreButtonsOpenTheStorePage()
	{
		// Each button prints one open line with the store address, which Printed counts.
		Play("load JeepLevel", "myAdd", "load DesertLevel", "RateUs");
		Assert.Equal(2, Printed("open https://play.google.com/store/apps/details?id="));
	}

	[Fact]
	public void DesertLevelPlacesTheChosenJeepOnTheModesRoute()
	{
		// Cars 2 selects Jeep2 and level 3 selects SpawnPoint3 and route 3, whose five checkpoints
		// give CheckPoints=5.
		var status = Play("set ModeVal 1", "set StartJeepDesertLevel 3", "set Cars 2", "set Coins 40", "load DesertLevel");
		Assert.Equal(Named("SpawnPoint3").transform.position, Named("Jeep2").transform.position);
		Assert.Equal(Named("SpawnPoint3").transform.rotation, Named("Jeep2").transform.rotation);
		Assert.False(Named("Jeep1").activeSelf);
		Assert.True(Named("CircleRoute3").activeSelf);
		Assert.False(Named("CheckpointRoute3").activeSelf);
		Assert.Contains("light=0.75 sky=day CheckPoints=5 Coins=40", status);
		// Case matters: headLight= is the button, hidden in this daylight setup, and headlight=
		// the lamp.
		Assert.DoesNotContain("headLight=", status);
		// The coin text follows PlayerPrefs in later frames, not only at start.
		Assert.Contains("Coins=7", Play("set Coins 7"));
		Play("set ModeVal 2", "load DesertLevel");
		Assert.True(Named("CheckpointRoute3").activeSelf);
		Assert.False(Named("CircleRoute3").activeSelf);
	}

	[Fact]
	public void FreeDriveHasNoClockAndALevelOutsideTheTwelvePlacesNothing()
	{
		var free = Play("load DesertLevel");
		Assert.Contains("torque=", free);
		Assert.DoesNotContain("clock=", free);
		Assert.DoesNotContain("CheckPoints=", free);
		// Level 13 has no spawn point or route: no car is placed, Send prints no GameManager2
		// error, and every spawn point and route stays hidden.
		var outside = Play("set ModeVal 1", "set StartJeepDesertLevel 13", "load DesertLevel");
		Assert.DoesNotContain("torque=", outside);
		Assert.Equal(0, Printed("GameManager2."));
		Assert.DoesNotContain(Engine.objects, g => g.activeSelf && (g.name.StartsWith("SpawnPoint") || g.name.Contains("Route")));
	}

	[Fact]
	public void CheckPointDeductionCountsDown()
	{
		// With no saved level the count starts at 3, route 1's checkpoints, and one deduction
		// leaves 2.
		Assert.Contains("CheckPoints=2", Play("set ModeVal 2", "load DesertLevel", "CheckPointDeduction"));
	}

	[Fact]
	public void LevelSelectOpensLevelsUpToTheCurrentModesProgress()
	{
		// Icons up to the mode's record unlock; locked icons also get their Button disabled.
		Assert.Contains("Level3=unlocked Level4=locked(disabled)", Play("set CircleLevelCompleted 3", "set ModeVal 1", "load MainMenu"));
		Assert.Contains("Level1=unlocked Level2=locked(disabled)", Play("set ModeVal 2", "load MainMenu"));
	}

	[Fact]
	public void RaceClockDrainsWarnsAndEndsTheRace()
	{
		// Fill 0.25 after 15 s and 0.15 after 17 s means 0.05 per second, empty at 20 s; the
		// warning Animator is on by 17 s.
		Assert.Contains("warning=off clock=0.250", Play("set ModeVal 1", "load DesertLevel", "wait 15"));
		Assert.Contains("warning=on clock=0.150", Play("wait 2"));
		var empty = Play("wait 3.5");
		Assert.Contains("cameraRotation=on", empty);
		Assert.Contains("clock=0.000", empty);
		Assert.Contains("controlled=False", empty);
		Assert.Contains("[timeOverPanel]", Play("wait 2"));
	}

	[Fact]
	public void RaceClockStopsWithoutControlAndCallsTimeOverOnce()
	{
		Play("set ModeVal 1", "load DesertLevel");
		// With control taken away the fill stays at 1; after control returns, the panel shows
		// within 23 s.
		UnityEngine.Object.FindObjectOfType<car>().controlled = false;
		Assert.Contains("clock=1.000", Play("wait 1"));
		UnityEngine.Object.FindObjectOfType<car>().controlled = true;
		Assert.Contains("[timeOverPanel]", Play("wait 23"));
		// The canvas stays up 3 s after Resume, so time over did not fire again.
		Assert.Contains("[PlayCanvas]", Play("Resume", "wait 3"));
	}

	[Theory]
	[InlineData(false, 0, 4)]
	[InlineData(true, 3, 1)]
	public void AdsShowAReadyUnityAdElseTheInterstitialAndGameOverTheInterstitial(bool ready, int unityAds, int interstitials)
	{
		Advertisement.ready = ready;
		// Two pauses, a level complete and a game over: with no Unity ad ready all four show the
		// interstitial; with one ready the first three show Unity ads and the game over the
		// interstitial.
		Play("load DesertLevel", "Paused", "Paused", "LevelComplete", "GameOver 1");
		Assert.Equal(unityAds, Printed("Unity ad shown"));
		Assert.Equal(interstitials, Printed("interstitial ad shown"));
	}

	[Fact]
	public void EndPanelsWaitOnScaledTime()
	{
		// Pausing first makes end panels wait on scaled time: at timeScale 0 the Jeep panel never
		// comes, and at 0.2 the desert's 2 s time-over delay takes 10 s.
		Assert.DoesNotContain("[levelCompletePanel]", Play("load JeepLevel", "Paused", "LevelComplete", "wait 30"));
		Assert.DoesNotContain("[timeOverPanel]", Play("load DesertLevel", "Paused", "TimeOver", "wait 9.9"));
		Assert.Contains("[timeOverPanel]", Play("wait 0.1"));
	}
}
