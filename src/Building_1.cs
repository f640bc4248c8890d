/*
 * Sets the object's renderer material to one entry of mat_building, picked at random.
 */
using UnityEngine;

public class Building_1 : MonoBehaviour
{
	public Material[] mat_building;
	
	public void changeMat ()
	{
		renderer.material = mat_building [Random.Range (0, mat_building.Length)];
	}
}
