/*
 * Base for clickable GUI objects that InteractiveCamera drives. It swaps the text colour and
 * sprite on hover and click, plays a sound and an animation on click, and leaves hold, down and up
 * as empty hooks for subclasses. Start caches the normal colour and sprite that OnMouseExit
 * restores.
 */
using UnityEngine;

public class InteractiveGuiObject : MonoBehaviour {
	#region Variables
	//sprite colors
	[HideInInspector] public Color normalColor;
	public Color overColor;
	public Color clickColor;
	//sprites
	[HideInInspector] public Sprite normalSprite;
	public Sprite overSprite;
	public Sprite clickSprite;
	//assets
	private TextMesh textMesh;
	private SpriteRenderer spriteRenderer;
	//sounds
	public AudioClip interactSound;
	//animations
	public new Animation animation;
	#endregion
	#region Initialization
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		textMesh = GetComponent<TextMesh>();
	
		// The normal colour and sprite are taken from the object's state at Start, replacing any
		// value set in the inspector.
		if( textMesh != null )
			normalColor = textMesh.color;
		if( spriteRenderer != null )
			normalSprite = spriteRenderer.sprite;

		animation = GetComponent<Animation>();
	}
	#endregion
	
	#region Interactions
	public virtual void OnMouseEnter() {
		if( textMesh != null )
			textMesh.color = overColor;
		if (spriteRenderer != null && overSprite != null)
			spriteRenderer.sprite = overSprite;
	}
	
	public virtual void OnMouseExit() {
		if( textMesh != null )
			textMesh.color = normalColor;
		if( spriteRenderer != null && normalSprite != null)
			spriteRenderer.sprite = normalSprite;
	}
	
	public virtual void OnMouseClick() {
		// Also covers direct calls, so a click during a window fade changes no visuals and plays
		// nothing.
		if( InteractiveCamera.busy )
			return;
		if( textMesh != null )
			textMesh.color = clickColor;
		if (spriteRenderer != null && clickSprite != null)
			spriteRenderer.sprite = clickSprite;

		if( interactSound != null )
			AudioSourceController.PlaySound2D( interactSound );

		// Play any animations attached to this object.
		if( animation != null )
			animation.Play();
	}
	
	public virtual void OnMouseHold( Vector3 hitPosition ) {
	}
	
	public virtual void OnMouseButtonUp() {
	}
	
	public virtual void OnMouseButtonDown() {
	}
	#endregion
}
