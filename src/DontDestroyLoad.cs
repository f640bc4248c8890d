/*
 * Keeps the attached game object alive across scene loads once Start runs.
 */
using UnityEngine;

public class DontDestroyLoad : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad (gameObject);
	}
}
