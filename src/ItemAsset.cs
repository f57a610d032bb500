/*
 * Holds an item's ID and the sprite collection and index used for its button.
 */
using UnityEngine;

public class ItemAsset : MonoBehaviour
{
	public string InternalID;
	public tk2dSpriteCollection ButtonSpriteCollection;
	public int ButtonSpriteId;
}
