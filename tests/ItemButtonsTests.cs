/*
 * Xunit tests that drive the manager through the stub scene: some run Program.Main and match its
 * printed lines, while others populate a manager, run frames with Time.Run and log picked and
 * clicked events, with the button's y, in _events. Each test instance builds its own manager, but
 * Time's frame count and update list are static, so they carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ItemButtonsTests
{
	ItemButtonsContainerManager _manager = Program.BuildScene();
	string _events = "";
	
	static string Main(params string[] args)
	{
		var output = new System.IO.StringWriter();
		Console.SetOut(output);
		Program.Main(args);
		return output.ToString();
	}
	
	ItemButton Populate(params string[] internalIds)
	{
		_manager.PopulateContainer(internalIds.Select(Program.Asset).ToList());
		_manager.OnItemButtonPicked += (asset, position) => _events += $"picked {position.y} ";
		_manager.OnItemButtonClicked += (asset, position) => _events += $"clicked {position.y} ";
		// Reads the private dictionary, keyed by internal ID, by reflection to return the button
		// made for the first ID.
		var buttons = typeof(ItemButtonsContainerManager).GetField("_itemButtonsDict", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_manager);
		return ((Dictionary<string, ItemButton>)buttons)[internalIds[0]];
	}
	
	/// <summary>
	/// Sends OnDown then OnClick, as a tap does; SendMessage reaches the private handlers on each
	/// component of the button's object.
	/// </summary>
	static void Press(ItemButton button) { button.SendMessage("OnDown"); button.SendMessage("OnClick"); }
	
	[Fact]
	public void PopulateContainerLaysOutAndAnimatesIn()
	{
		Assert.EndsWith("\n1.1 4.3 (0, 4.3, 0) (0, -2.15, 0) 215 -4.3\n", Main("hat", "shoe"));
		Assert.Equal("(-4.7, -39.7, 0) True", $"{Populate("hat").Sprite.transform.position} {_manager.openParticlesFX.isPlaying}");
	}
	
	[Fact]
	public void GetButtonPositionIsClamped()
	{
		Assert.Contains("(0.3, -22.9, 0)\n(0.3, -23, 0)\n", Main(Enumerable.Range(0, 40).Select(i => "item" + i).ToArray()));
	}
	
	[Fact]
	public void NudgesUntilTheFirstScroll()
	{
		var content = Populate("hat").transform.parent;
		string YAfter(float seconds) { Time.Run(seconds); return $"{content.localPosition.y:0.##}"; }
		// The waits add up, so the readings fall 7.9, 9.5, 11 and 19.5 seconds after populating.
		Assert.Equal("0 3 0 3", $"{YAfter(7.9f)} {YAfter(1.6f)} {YAfter(1.5f)} {YAfter(8.5f)}");
		_manager.ScrollableArea.Value = 1;
		Assert.Equal("-3.9", YAfter(20));
	}
	
	[Fact]
	public void PicksAndClicksAreRelayedUnlessScrolling()
	{
		var hat = Populate("hat", "shoe");
		Press(hat);
		// Marks the area as scrolling; the expected events show that the second press gives a
		// click but no pick.
		_manager.ScrollableArea.SendMessage("BackgroundButtonDown");
		Press(hat);
		Assert.False(_manager.ScrollableArea.IsScrolling);
		Assert.Equal("picked -37.7 clicked -37.7 clicked -37.7 ", _events);
	}
	
	[Fact]
	public void LockedOrInactiveButtonsAreClickedButNotPicked()
	{
		var hat = Populate("hat");
		_manager.LockButton(hat.ItemAsset);
		Press(hat);
		_manager.UnlockButton(hat.ItemAsset);
		_manager.DeactivateButton(hat.ItemAsset);
		Press(hat);
		_manager.ActivateButton(hat.ItemAsset);
		Press(hat);
		Assert.Equal("clicked -37.7 clicked -37.7 picked -37.7 clicked -37.7 ", _events);
	}
}
