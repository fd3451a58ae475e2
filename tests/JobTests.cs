using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays typed lines through the example host, as a user would.</summary>
public class JobTests
{
	readonly StringWriter printed = new StringWriter();

	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Advertisement.ready = false;
		Console.SetOut(printed);
	}

	static string Play(params string[] lines) => lines.Select(Host.Run).Last();

	[Fact]
	public void JeepLevelStarts()
	{
		Time.timeScale = 0;
		var status = Play("load JeepLevel");
		Assert.Contains("timeScale=1 ", status);
		Assert.Contains("turbo=turbo1", status);
		Assert.Contains("headlight=off", status);
	}
}
