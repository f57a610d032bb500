// The host's part: builds the scene, feeds the items and runs frames.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Wires a manager to fresh GameObjects from Make: a button prefab with its sprite, a scroll
	/// area with a collider and a parented content child, a background sprite, a mask and a
	/// particle system.
	/// </summary>
	public static ItemButtonsContainerManager BuildScene()
	{
		var manager = Make<ItemButtonsContainerManager>();
		var prefab = manager.ItemButtonPrefab = Make<ItemButton>();
		// The sprite sits on the prefab's own GameObject, so cloning it with Object.Instantiate
		// copies the sprite too and repoints the copy's Sprite field at it.
		prefab.Sprite = prefab.gameObject.AddComponent<tk2dSprite>();
		var area = manager.ScrollableArea = Make<tk2dUIScrollableArea>();
		area.gameObject.AddComponent<BoxCollider>();
		area.contentContainer = new GameObject();
		area.contentContainer.transform.parent = area.transform;
		manager.ScrollBackgroundSprite = Make<tk2dSlicedSprite>();
		// Sprite ID 0 selects the only definition, whose texel size is 0.02 by 0.02.
		manager.ScrollBackgroundSprite.SetSprite(new() { spriteDefinitions = new[] { new tk2dSpriteDefinition { texelSize = new(0.02f, 0.02f) } } }, 0);
		manager.BottomMask = new GameObject();
		manager.openParticlesFX = Make<ParticleSystem>();
		return manager;
	}
	
	static T Make<T>() where T : Component, new() => new GameObject().AddComponent<T>();
	
	/// <summary>
	/// The definition array has spriteId + 1 null entries, so index spriteId is in range; for
	/// example, spriteId 2 gives three entries.
	/// </summary>
	public static ItemAsset Asset(string internalId, int spriteId)
	{
		var asset = Make<ItemAsset>();
		asset.InternalID = internalId;
		asset.ButtonSpriteCollection = new() { spriteCollection = new() { spriteDefinitions = new tk2dSpriteDefinition[spriteId + 1] } };
		asset.ButtonSpriteId = spriteId;
		return asset;
	}
	
	public static void Main(string[] args)
	{
		var manager = BuildScene();
		// Select's indexed overload passes each argument's position as the sprite ID, so for hat
		// shoe, hat gets 0 and shoe gets 1.
		var assets = args.Select(Asset).ToList();
		manager.PopulateContainer(assets);
		// Two seconds is 120 frames of the stub clock.
		Time.Run(2);
		assets.ForEach(asset => Console.WriteLine(manager.GetButtonPosition(asset)));
		var area = manager.ScrollableArea;
		var collider = area.GetComponent<BoxCollider>();
		Console.WriteLine($"{area.ContentLength:0.##} {area.VisibleAreaLength:0.##} {collider.size} {collider.center} {manager.ScrollBackgroundSprite.dimensions.y:0.##} {manager.BottomMask.transform.localPosition.y:0.##}");
	}
}
