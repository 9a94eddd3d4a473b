/*
 * Holds whether the stage is running or finished and whether it is paused. Awake resets both when
 * this object loads.
 */
using UnityEngine;

public enum GAME_STATE { NORMAL, FINISHED }

public class GameStatesController : MonoBehaviour {

	public static GAME_STATE state = GAME_STATE.NORMAL;
	public static bool isPaused = false;

	void Awake () {
		state = GAME_STATE.NORMAL;
		isPaused = false;
	}
}
