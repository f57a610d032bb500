// Stand-in for 2D Toolkit: the sprite and scroll-area members this project calls.
using System;
using UnityEngine;

public class tk2dSpriteDefinition { public Vector2 texelSize; }
public class tk2dSpriteCollectionData { public tk2dSpriteDefinition[] spriteDefinitions; }
public class tk2dSpriteCollection { public tk2dSpriteCollectionData spriteCollection; }
public class tk2dSlicedSprite : tk2dSprite { public Vector2 dimensions; }

public class tk2dSprite : MonoBehaviour
{
	tk2dSpriteDefinition _definition;
	/// <summary>
	/// SetSprite here only records the definition; in 2D Toolkit it also rebuilds the sprite's
	/// mesh.
	/// </summary>
	public void SetSprite(tk2dSpriteCollectionData collection, int spriteId) => _definition = collection.spriteDefinitions[spriteId];
	public tk2dSpriteDefinition GetCurrentSpriteDef() => _definition;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float VisibleAreaLength, ContentLength;
	public bool IsScrolling { get; private set; }
	public event Action<tk2dUIScrollableArea> OnScroll;
	
	public float Value
	{
		set
		{
			contentContainer.transform.localPosition = contentContainer.transform.localPosition with { y = value * (ContentLength - VisibleAreaLength) };
			if (OnScroll != null) OnScroll(this);
		}
	}
	
	void BackgroundButtonDown() => IsScrolling = true;
	void BackgroundButtonRelease() => IsScrolling = false;
}
