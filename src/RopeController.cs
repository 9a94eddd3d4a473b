/*
 * Every frame, copies each node's world position into the LineRenderer vertex of the same index to
 * draw a rope through them.
 */
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
public class RopeController : MonoBehaviour 
{
    public GameObject[] nodes;
    LineRenderer lineRenderer;

	void Start () 
    {
        lineRenderer = GetComponent<LineRenderer>();
	}
	
	void Update () 
    {
        // Relies on the LineRenderer already having at least nodes.Length positions.
        for ( int i = 0; i < nodes.Length; i++)
        {
            lineRenderer.SetPosition (i, nodes[i].transform.position );
        }
	}
}
