/*
 * Builds a vertical scrolling list of item buttons inside a tk2d scrollable area and passes their
 * pick and click events outward with a point two units above each button's sprite.
 * PopulateContainer must run first. It creates one button per asset, keyed by InternalID, and lays
 * them out. It then sizes the view, collider, background and bottom mask to nItemsPerPage rows,
 * plays an intro tween and schedules a recurring nudge animation that the first scroll cancels.
 * The activate, lock and position lookups all read the dictionary it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;
using Random=UnityEngine.Random;

public class ItemButtonsContainerManager : MonoBehaviour 
{
	/// <summary>
	/// Rows the visible area is sized to show; content beyond this scrolls.
	/// </summary>
	public int nItemsPerPage = 7;
	
	public ItemButton ItemButtonPrefab;
	public tk2dUIScrollableArea ScrollableArea;
	public float SpacingY = 1;
	public float OffsetX = 0.3f;
	public float OffsetY = -0.3f;
	public tk2dSlicedSprite ScrollBackgroundSprite;
	public GameObject BottomMask;
	public ParticleSystem openParticlesFX;
	
	public event Action<ItemAsset, Vector3> OnItemButtonPicked;	
	public event Action<ItemAsset, Vector3> OnItemButtonClicked;	
	
	/// <summary>
	/// A duplicate InternalID overwrites the earlier entry, so only the last button with that ID is
	/// positioned and reachable through the lookups.
	/// </summary>
	private Dictionary<string, ItemButton> _itemButtonsDict;
	/// <summary>
	/// Accumulated by PositionItems and handed to the scrollable area as ContentLength.
	/// </summary>
	private float _totalSizeY;
	private float _sizeYPerItem;
	private Sequence _nudgeSequence;
	
	public void PopulateContainer(List<ItemAsset> itemAssetsList)
	{
		_itemButtonsDict = new Dictionary<string, ItemButton>();
		for (int i = 0; i < itemAssetsList.Count; ++i)
		{
			var itemButton = GameObject.Instantiate(ItemButtonPrefab);
			itemButton.ItemAsset = itemAssetsList[i];
			itemButton.Sprite.SetSprite(itemAssetsList[i].ButtonSpriteCollection.spriteCollection, itemAssetsList[i].ButtonSpriteId);
			itemButton.Unlock(true);
			itemButton.transform.parent = ScrollableArea.contentContainer.transform;			
			itemButton.OnItemButtonPicked += OnItemButtonPickedHandler;				
			itemButton.OnItemButtonClicked += OnItemButtonClickedHandler;		
			_itemButtonsDict[itemAssetsList[i].InternalID] = itemButton;
		}
		
		PositionItems(false);
		AdjustContentSize();
		
		AnimateIn();
		
		// First nudge after 8 seconds, then one every 10; each nudge lasts 3 seconds.
		InvokeRepeating("NudgeScroller", 8, 10);
		
		// Any scroll stops future nudges and kills one still playing, so the animation never
		// fights the user.
		ScrollableArea.OnScroll += (obj) =>
		{
			CancelInvoke("NudgeScroller");			
			if (_nudgeSequence != null && !_nudgeSequence.isComplete)
				_nudgeSequence.Kill();
		};
	}
	
	public void DeactivateButton(ItemAsset itemAsset)
	{
		// An asset not passed to PopulateContainer throws KeyNotFoundException here and in the
		// lookups below.
		_itemButtonsDict[itemAsset.InternalID].Activate(false);		
	}
	
	public void ActivateButton(ItemAsset itemAsset)
	{		
		_itemButtonsDict[itemAsset.InternalID].Activate(true);
	}
	
	public void UnlockButton(ItemAsset itemAsset)
	{
		_itemButtonsDict[itemAsset.InternalID].Unlock(true);
	}
	
	public void LockButton(ItemAsset itemAsset)
	{
		_itemButtonsDict[itemAsset.InternalID].Unlock(false);
	}
	
	public Vector3 GetButtonPosition(ItemAsset itemAsset)
	{			
		// The y value is raised by 2 and clamped to [-23, 23]; a sprite at y 22 gives 24, which is
		// clamped to 23.
		return new Vector3(_itemButtonsDict[itemAsset.InternalID].Sprite.transform.position.x, 
				           Mathf.Clamp(_itemButtonsDict[itemAsset.InternalID].Sprite.transform.position.y +2, -23, 23), 
				           _itemButtonsDict[itemAsset.InternalID].Sprite.transform.position.z);
	}
	
	private void PositionItems(bool animated)
	{
		// Row i sits at y = -OffsetY - i*(SpacingY+OffsetY); with defaults each row steps 0.7, so
		// row 2 is at 0.3 - 1.4 = -1.1, and seven items give a total of -0.3 + 7*0.7 = 4.6.
		_totalSizeY += OffsetY;
		int i = 0;
		foreach (var itemButtonKvp in _itemButtonsDict)
		{
			var itemButton = itemButtonKvp.Value;
			if (animated)
			{
				// Staggers rows by 0.03 s each.
				HOTween.To(itemButton.transform, 
				           0.2f,
					       new TweenParms().Prop("localPosition", new Vector3(OffsetX, -OffsetY -i *(SpacingY + OffsetY),0)).Delay(i*0.03f));
			}
			else
			{
				itemButton.transform.localPosition = new Vector3(OffsetX, -OffsetY -i *(SpacingY + OffsetY),0);
			}
			
			_totalSizeY += SpacingY + OffsetY;
			i++;
		}
		_sizeYPerItem = SpacingY + OffsetY;
	}
	
	private void AdjustContentSize()
	{
		// With defaults this is -0.3 + 7*0.7 - 0.3 = 4.3; the collider center at half that,
		// negated, makes the box extend downward from the area's origin.
		var viewSizeY = OffsetY + nItemsPerPage * (_sizeYPerItem) + OffsetY;
		var boxCollider = ScrollableArea.GetComponent<BoxCollider>();
		var boxColliderSize = boxCollider.size;
		boxColliderSize.y = viewSizeY;
		boxCollider.size = boxColliderSize;
		var boxColliderCenter = boxCollider.center;
		boxColliderCenter.y = -viewSizeY/2;
		boxCollider.center = boxColliderCenter;
		ScrollableArea.VisibleAreaLength = viewSizeY;
		ScrollableArea.ContentLength = _totalSizeY;
		var texelSize = ScrollBackgroundSprite.GetCurrentSpriteDef().texelSize;		
		var dimensions = ScrollBackgroundSprite.dimensions;
		// Sprite dimensions are in pixels, so the world height is divided by the texel height.
		dimensions.y = viewSizeY / texelSize.y;
		ScrollBackgroundSprite.dimensions = dimensions;		
		var bottomMaskPosition = BottomMask.transform.localPosition;
		bottomMaskPosition.y = -viewSizeY;
		BottomMask.transform.localPosition = bottomMaskPosition;
	}
	
	private void AnimateIn()
	{
		var sequence = new Sequence();		
		// From tweens start at the given offset and return to the current position: the area
		// slides in from x -5, then the content rises from y -40 with an overshoot.
		sequence.Append(HOTween.From(ScrollableArea.transform, 0.5f, new TweenParms().Prop("localPosition", new PlugVector3X(-5))));
		sequence.Append(HOTween.From(ScrollableArea.contentContainer.transform, 1.5f, new TweenParms().Ease(EaseType.EaseOutBack).Prop("localPosition", new PlugVector3Y(-40))));
	
		sequence.Play();
		openParticlesFX.Play();
	}
	
	private void NudgeScroller()
	{
		var sequence = new Sequence();		
		// Lifts the content 3 units and brings it back to 0 to hint that it scrolls.
		sequence.Append(HOTween.To(ScrollableArea.contentContainer.transform, 1.5f, new TweenParms().Ease(EaseType.EaseInOutCubic).Prop("localPosition", new PlugVector3Y(3))));
		sequence.Append(HOTween.To(ScrollableArea.contentContainer.transform, 1.5f, new TweenParms().Ease(EaseType.EaseInOutCubic).Prop("localPosition", new PlugVector3Y(0))));
		
		sequence.Play();
		_nudgeSequence = sequence;
	}
	
	private void OnItemButtonPickedHandler(ItemButton itemButton)
	{
		// Picks are ignored during a scroll so a drag is not taken as a pick; the message releases
		// the area's background press.
		if (!ScrollableArea.IsScrolling)
		{
			ScrollableArea.SendMessage("BackgroundButtonRelease");
			if (OnItemButtonPicked != null)
				OnItemButtonPicked(itemButton.ItemAsset, itemButton.Sprite.transform.position + new Vector3(0, 2, 0));
		}
	}	
	
	private void OnItemButtonClickedHandler(ItemButton itemButton)
	{
		// Unlike picks, clicks are forwarded even while scrolling.
		ScrollableArea.SendMessage("BackgroundButtonRelease");
		if (OnItemButtonClicked != null)		
			OnItemButtonClicked(itemButton.ItemAsset, itemButton.Sprite.transform.position + new Vector3(0, 2, 0));
	}	
}
