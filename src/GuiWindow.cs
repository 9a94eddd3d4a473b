/*
 * Base behaviour for GUI windows that are shown by moving to local y 0 and hidden by moving to y
 * 1000, optionally fading every renderer and text mesh below them. Start gathers the fade targets
 * into WindowElement wrappers. Update then advances any running fade each frame before calling the
 * subclass GuiUpdate hook. OnActivate and OnDeactivate start timed fades while the static
 * InteractiveCamera.busy flag holds off clicks, and the Fast variants jump straight to shown or
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiWindow : MonoBehaviour {

	public GuiWindow backWindow;
	public bool fadeWindow = true;
	
	/// <summary>
	/// Number of seconds a fade runs before HandleFades ends it and clears InteractiveCamera.busy.
	/// </summary>
	protected float fadeTime = 0.4f;
	protected enum FadeStates { fadeIn, fadeOut, none }
	protected FadeStates state = FadeStates.none;

	protected List<WindowElement> windowElements;
	protected float endFadeTime;

	public bool activated = true;

	public void PrepareElements () {
		//grab elements to fade
		windowElements = new List<WindowElement>();
		// With fadeWindow off the list stays empty, so activating and deactivating still move the
		// window but change no alpha.
		if (fadeWindow)
			PrepareElements( gameObject );
		// A window placed in the scene with activated unchecked is hidden at once, with no fade.
		if (!activated)
			OnDeactivateFast();
		
	}

	public void PrepareElements ( GameObject parentTransform ) {
		// Searches this window's own object and its children. The alpha each renderer has at this
		// moment is stored as the target its fade-in returns to.
		MeshRenderer[] meshRenderer = GetComponentsInChildren<MeshRenderer>();
		SpriteRenderer[] spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
		TextMesh[] textMesh = GetComponentsInChildren<TextMesh>();
		
		for( int i = 0; i < meshRenderer.Length; i++ )
			windowElements.Add( new WindowElement( meshRenderer[i].material.color.a, meshRenderer[i].gameObject ) );
		for( int i = 0; i < spriteRenderer.Length; i++ )
			windowElements.Add( new WindowElement( spriteRenderer[i].color.a, spriteRenderer[i].gameObject ) );
		for( int i = 0; i < textMesh.Length; i++ )
			windowElements.Add( new WindowElement( textMesh[i].color.a, textMesh[i].gameObject ) );
		
		
		if (!activated)
			OnDeactivateFast();
	}
	
	public void HandleFades() {
		// Fade in.
		if( state == FadeStates.fadeIn ) {
			for( int i = 0; i < windowElements.Count; i++ ) {
				if (fadeWindow)
					windowElements[i].OnFadeIn();
			}
			
			// Fade-in ends by time, not by alpha. With fadeSpeed 4, an element whose target is 1
			// is full after 0.25 s, but the state stays fadeIn until 0.4 s have passed.
			if( Time.time > endFadeTime ) {
				state = FadeStates.none;
				InteractiveCamera.busy = false;
			}
		}
		
		// Fade out.
		if( state == FadeStates.fadeOut ) {
			for( int i = 0; i < windowElements.Count; i++ ) {
				if (fadeWindow)
					windowElements[i].OnFadeOut();
			}
			
			if( Time.time > endFadeTime ) {
				state = FadeStates.none;
				// The window moves off to y 1000 only after the fade-out ends, so it stays visible
				// while it fades.
				transform.localPosition = new Vector3( transform.localPosition.x, 1000, transform.localPosition.z );
				InteractiveCamera.busy = false;
			}
		}
	}
	
	
	void Start () {
		PrepareElements();
		GuiStart();
	}
	
	protected virtual void GuiStart() {
	}
	
	protected virtual void GuiUpdate() {
	}
	 
	void Update () {
		HandleFades();
		GuiUpdate();
	}
	
	public virtual void OnActivate() {
		if( activated )
			return;
		// The window moves back to y 0 before the fade starts, so its elements are visible while
		// their alpha rises. The early return above stops a second call from restarting a fade
		// that is already running.
		transform.localPosition = new Vector3( transform.localPosition.x, 0, transform.localPosition.z );
		// Fade the elements of the window in.
		activated = true;
		state = FadeStates.fadeIn;
		endFadeTime = Time.time + fadeTime;
		for( int i = 0; i < windowElements.Count; i++ ) {
			windowElements[i].OnStartFadeIn();
		}
	}
	
	public virtual void OnActivateFast() {
		// Make the window active immediately.
		activated = true;
		transform.localPosition = new Vector3( transform.localPosition.x, 0, transform.localPosition.z );
	}
	
	
	public virtual void OnDeactivate() {
		if( !activated )
			return;
		// activated is cleared at once, so an OnActivate call during the fade-out goes ahead and
		// switches straight to a fade-in from alpha 0.
		activated = false;
		state = FadeStates.fadeOut;
		endFadeTime = Time.time + fadeTime;
		for( int i = 0; i < windowElements.Count; i++ ) {
			windowElements[i].OnStartFadeOut();
		}
	}
	
	public virtual void OnDeactivateFast() {
		activated = false;
		transform.localPosition = new Vector3( transform.localPosition.x, 1000, transform.localPosition.z );
	}
	
	
	
	/// <summary>
	/// Wraps one renderer or text mesh. alpha is its original opacity and the fade-in target;
	/// currentAlpha is the value applied this frame.
	/// </summary>
	public class WindowElement {
		public float alpha;
		public float currentAlpha;
		public GameObject gameObject;
		public float fadeSpeed = 4; //speed for alpha fade
		TextMesh textMesh;
		MeshRenderer meshRenderer;
		SpriteRenderer spriteRenderer;
		
		public WindowElement ( float alphaF, GameObject gObj ) {
			alpha = alphaF;
			gameObject = gObj;
			textMesh = gameObject.transform.GetComponent<TextMesh>();
			meshRenderer = gameObject.transform.GetComponent<MeshRenderer>();
			spriteRenderer = gameObject.transform.GetComponent<SpriteRenderer>();		
			currentAlpha = alpha;
		}
		
		public void OnFadeIn() {
			// increase alpha until it hits the starting alpha
			if (currentAlpha < alpha)
				currentAlpha += Time.deltaTime * fadeSpeed;
			// Example: with fadeSpeed 4 and a 0.02 s frame, alpha rises by 0.08 per frame, so
			// reaching 1 takes 13 frames, and the last one is clamped from 1.04 to 1.
			if (currentAlpha > alpha)
				currentAlpha = alpha;
			if( textMesh != null )
				textMesh.color = new Color( textMesh.color.r, textMesh.color.g, textMesh.color.b, currentAlpha );
			// A sprite renderer takes precedence over a mesh renderer on the same object, and mesh
			// materials that have a _tint property are left alone.
			if (spriteRenderer != null)
				spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, currentAlpha);
			else if (meshRenderer != null)
				if( !meshRenderer.material.HasProperty( "_tint" ) )
					meshRenderer.material.color = new Color( meshRenderer.material.color.r, meshRenderer.material.color.g, meshRenderer.material.color.b, currentAlpha );
		}
		
		public void OnFadeOut() {
			// decrease alpha until it hits zero
			if (currentAlpha > 0)
				currentAlpha -= Time.deltaTime * fadeSpeed ;
			if (currentAlpha < 0)
				currentAlpha = 0;
			if( textMesh != null )
				textMesh.color = new Color( textMesh.color.r, textMesh.color.g, textMesh.color.b, currentAlpha );
			if( spriteRenderer != null )
				spriteRenderer.color = new Color( spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, currentAlpha );
			else if ( meshRenderer != null )
				if( !meshRenderer.material.HasProperty( "_tint" ) )
					meshRenderer.material.color = new Color( meshRenderer.material.color.r, meshRenderer.material.color.g, meshRenderer.material.color.b, currentAlpha );
		}
		
		public void OnStartFadeOut() {
			// Each element sets the shared busy flag, so clicks are blocked from the start of the
			// fade until HandleFades clears the flag.
			InteractiveCamera.busy = true;
			currentAlpha = alpha;
			if( textMesh != null )
				textMesh.color = new Color( textMesh.color.r, textMesh.color.g, textMesh.color.b, alpha );
			if( spriteRenderer != null )
				spriteRenderer.color = new Color( spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha );
			else if ( meshRenderer != null )
				if( !meshRenderer.material.HasProperty( "_tint" ) )
					meshRenderer.material.color = new Color( meshRenderer.material.color.r, meshRenderer.material.color.g, meshRenderer.material.color.b, alpha );
		}
		
		public void OnStartFadeIn() {
			InteractiveCamera.busy = true;
			currentAlpha = 0;
			if( textMesh != null )
				textMesh.color = new Color( textMesh.color.r, textMesh.color.g, textMesh.color.b, 0 );
			if (spriteRenderer != null)
				spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
			else if( meshRenderer != null ) {
				if( !meshRenderer.material.HasProperty( "_tint" ) )
					meshRenderer.material.color = new Color( meshRenderer.material.color.r, meshRenderer.material.color.g, meshRenderer.material.color.b, 0f );
			}
		}
	}
}
