/*
 * Persistent singleton that fades a loading overlay around scene changes. loadingState 2 fades
 * out, 1 fades in before a load, and 0 is idle. The object starts in 2, so the first scene opens
 * with a fade-out. LoadScene routes through ChangeScene, which starts a fade-in only when idle.
 * When the fade-in timer reaches loadingTime, the level loads and the state goes back to 2. Timing
 * uses realtimeSinceStartup, not Time.deltaTime. The static isLoading is true whenever the state
 * is not 0.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
	public float loadingTime = 0.4f;
	
	/// <summary>
	/// Counts up during a fade-in and down during a fade-out; it starts equal to loadingTime.
	/// </summary>
	float loadingTimer = 0.4f;
	
	/// <summary>
	/// 0 is idle, 1 is fading in before a load, 2 is fading out after a load.
	/// </summary>
	float loadingState = 2;
	
	public GameObject loadingGraphics;
	
	public GUITexture loadingGraphicsTexture;

	public GUIText loadingText;

	public static bool isLoading = false;

	public static float cutsceneFadeAlpha;
	
	public static LoadingController instance = null;

    void Awake() {
	}
	
	// Use this for initialization
	void Start ()
	{

		
		// The first instance survives scene loads, and any later copy destroys itself.
		if (instance == null)
        {
            loadingTimer = loadingTime;
            instance = this;
			DontDestroyOnLoad(gameObject);
			loadingGraphics.SetActive(true);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
		
	}
	
	
	
	/// <summary>
	/// Set again right after a load, so the next Update restarts the frame clock and the load's
	/// stall is not counted as delta.
	/// </summary>
	private bool fakeStart = true;

	float customDelta;
	float customLastFrameTime;

	// Update is called once per frame
	void Update ()
	{
		if (fakeStart) {
			
			customLastFrameTime = Time.realtimeSinceStartup;
			
			fakeStart = false;
		
		}

		if (loadingState == 0) {
			isLoading = false;
		} else {
			isLoading = true;
		}



		// Real time between Update calls, so the fades keep running even when timeScale is 0.
		customDelta = Time.realtimeSinceStartup - customLastFrameTime;
		customLastFrameTime = Time.realtimeSinceStartup;

				

		if (loadingState == 0) {

			loadingGraphics.SetActive(false);

		} else {

			loadingGraphics.SetActive(true);

			if (loadingState == 2) {

				// Alpha drops 1 per second. After a load, the graphic starts at 0.5 and the text
				// at 1.
				loadingGraphicsTexture.color = new Color(
					loadingGraphicsTexture.color.r,
					loadingGraphicsTexture.color.g,
					loadingGraphicsTexture.color.b,
					loadingGraphicsTexture.color.a - 1f * customDelta
					);

				loadingText.color = new Color(
					loadingText.color.r,
					loadingText.color.g,
					loadingText.color.b,
					loadingText.color.a - 1f * customDelta
					);

				// With loadingTime 0.4, the fade-out lasts about 0.3 s, leaving the graphic near
				// alpha 0.2 when it is hidden.
				if (loadingTimer <= 0.1f) {

					loadingState = 0;
					
					loadingGraphics.SetActive(false);
 

				}

				loadingTimer -= customDelta;
			}

			if (loadingState == 1) {

				loadingGraphics.SetActive(true);
			

				loadingGraphicsTexture.color = new Color(
					loadingGraphicsTexture.color.r,
					loadingGraphicsTexture.color.g,
					loadingGraphicsTexture.color.b,
					loadingGraphicsTexture.color.a + 1f * customDelta
					);

				loadingText.color = new Color(
					loadingText.color.r,
					loadingText.color.g,
					loadingText.color.b,
					loadingText.color.a + 1f * customDelta
					);
				


				// Alpha rises from 0 at 1 per second, so it reaches about 0.4 after 0.4 s.
				if (loadingTimer >= loadingTime) {

					loadingState = 2;

					loadingTimer = loadingTime;

					loadingText.color = new Color(
						loadingText.color.r,
						loadingText.color.g,
						loadingText.color.b,
						1
						);


					loadingGraphicsTexture.color = new Color(
						loadingGraphicsTexture.color.r,
						loadingGraphicsTexture.color.g,
						loadingGraphicsTexture.color.b,
						0.5f
						);

					fakeStart = true;

					// The state is already 2 and the timer refilled before the load, so the new
					// scene begins with the fade-out.
					Application.LoadLevel(loadingLevelName);

				}

				loadingTimer += customDelta;
			}

		
		}
	}

	/// <summary>
	/// Scene requested by ChangeScene; it is read only when the fade-in completes.
	/// </summary>
	string loadingLevelName = string.Empty;

	/// <summary>
	/// Without a live instance, loads immediately with no fade.
	/// </summary>
	public static void LoadScene(string name) {
		if (instance != null) {
			instance.ChangeScene(name);
		} else {
			Application.LoadLevel(name);
		}
	}

	public void ChangeScene(string name) {
		Debug.Log("change " + loadingState);
		// A request during a fade is ignored for switching, but the tutorial is still disabled
		// below.
		if (loadingState == 0) {

			loadingTimer = 0;

			loadingState = 1;

			loadingLevelName = name;

			loadingGraphicsTexture.color = 
				new Color(
					loadingGraphicsTexture.color.r,
					loadingGraphicsTexture.color.g,
					loadingGraphicsTexture.color.b,
					0
				);

		}
		
		TutorialGuiWindow.DisableTutorialOnSceneEnd();
	}
}
