/*
 * Item button component: it holds its asset and sprite, and turns the UI's OnDown and OnClick
 * messages into picked and clicked events.
 */
using System;
using UnityEngine;

public class ItemButton : MonoBehaviour
{
	public ItemAsset ItemAsset;
	public tk2dSprite Sprite;
	
	public event Action<ItemButton> OnItemButtonPicked;
	public event Action<ItemButton> OnItemButtonClicked;
	
	private bool _unlocked;
	private bool _active = true;
	
	public void Unlock(bool unlock)
	{
		_unlocked = unlock;
	}
	
	public void Activate(bool activate)
	{
		_active = activate;
	}
	
	// Messages from the UI item.
	private void OnDown()
	{
		// _unlocked starts false and _active true, so a button is picked only after Unlock(true);
		// clicks ignore both flags.
		if (_unlocked && _active && OnItemButtonPicked != null)
			OnItemButtonPicked(this);
	}
	
	private void OnClick()
	{
		if (OnItemButtonClicked != null)
			OnItemButtonClicked(this);
	}
}
