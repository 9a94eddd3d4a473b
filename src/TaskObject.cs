/*
 * Component linking a scene object to its TaskAsset data.
 */
using UnityEngine;

public class TaskObject : MonoBehaviour {

	public TaskAsset taskAsset;
}
