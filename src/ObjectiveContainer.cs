/*
 * Holds one objective row's icon mesh, done/total counter and description text.
 */
using UnityEngine;

public class ObjectiveContainer : MonoBehaviour {

	public MeshFilter icon;
	public TextMesh counter;
	public TextMesh description;
}
