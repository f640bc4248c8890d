/*
 * Spins an orb's rotater child every frame and switches the orb between two looks. police() swaps
 * in the second materials, plays the electricity clip and starts a quarter-second texture cycle;
 * worker() cancels that cycle, stops audio and restores the first materials.
 */
using UnityEngine;

public class Orb : MonoBehaviour {

	public Transform tr_rotater;
	/// <summary>
	/// Static, so all orbs share it; applied in degrees per frame.
	/// </summary>
	public static float rotationSpeed = 7f;
	public AudioClip clp_electricity;
	public Material[] mat_orb;
	public Material[] mat_glow;
	public Texture2D[] texture_police;
	public Texture2D[] texture_policeGlow;

	bool clockwise;
	float multiplier;

	int policeIndex;
	int policeGlowIndex;

	public void setClockWise(bool val){
		clockwise = val;
	}

	public void police(){

		// Random start 0-2, so the first tick shows police frame 1-3.
		policeIndex = Random.Range(0,3);

		transform.name = "P_Orb";
		transform.renderer.material = mat_orb[1];
		transform.Find("Rotater/Glow").renderer.material = mat_glow[1];

		audio.clip = clp_electricity; 
		audio.Play();

		if(Settings.Music == 0){
			audio.volume = 0.25f;
		}else{
			audio.volume = .25f;
		}

		// Cancelling first keeps repeated calls from stacking timers.
		CancelInvoke("policeAnimation");
		InvokeRepeating("policeAnimation", .25f, .25f);

	}

	void policeAnimation(){

		policeIndex++;
		policeGlowIndex++;

		// Glow alternates 0,1 while the orb texture cycles 0-3.
		if(policeGlowIndex >= 2){
			policeGlowIndex = 0;
		}

		if(policeIndex >= 4){
			policeIndex = 0;
		}

		mat_glow[1].mainTexture = texture_policeGlow[policeGlowIndex];
		mat_orb[1].mainTexture = texture_police[policeIndex];

	}


	public void worker(){

		CancelInvoke("policeAnimation");

		transform.name = "W_Orb";
		audio.clip = null; 
		audio.Stop();
		transform.renderer.material = mat_orb[0];
		transform.Find("Rotater/Glow").renderer.material = mat_glow[0];

	}

	void Update () {

		if(clockwise){
			multiplier = -rotationSpeed;
		}else{
			multiplier = rotationSpeed;
		}

		tr_rotater.Rotate(Vector3.forward * multiplier);

	}


}
