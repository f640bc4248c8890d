/*
 * Plays one-shot effects through its own AudioSource and keeps one looping background music source
 * shared across scenes. Awake creates the persistent GO_BGM object on first run, or reuses the
 * existing one and reapplies the music volume; play() maps a sound name to its clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip clp_launch ;
	public AudioClip clp_orbGrab;
	public AudioClip clp_death;
	public AudioClip clp_mileStone;
	public AudioClip clp_lvlUp;
	public AudioClip clp_background;

	AudioSource src_bgm;
	AudioSource src_sfx;

	string lastSound = string.Empty;

	void Awake(){
	
		src_sfx = gameObject.AddComponent<AudioSource>();
		src_sfx.volume = 1.0f;

		if(GameObject.Find("GO_BGM") == null){

			GameObject bgm_master  = new GameObject("GO_BGM");
			src_bgm = bgm_master.AddComponent<AudioSource>();
			src_bgm.loop = true;
			src_bgm.clip = clp_background;
			src_bgm.volume = Settings.Music / 3;
			src_bgm.Play();
		
			DontDestroyOnLoad(bgm_master);

		}else{

			src_bgm = GameObject.Find("GO_BGM").GetComponent<AudioSource>();
			src_bgm.volume = Settings.Music / 3;
		
		}

	}

	public void play(string sound){

		// Only a repeated "milestone" is skipped; any other name plays, and an unknown name
		// updates lastSound but plays nothing.
		if(lastSound != sound || lastSound == "levelup" || lastSound != "milestone" ){

			lastSound = sound;

			switch(sound){

			case "launch":
				src_sfx.PlayOneShot(clp_launch);
				break;

			case "grab":
				src_sfx.PlayOneShot(clp_orbGrab);
				break;

			case "death":
				src_sfx.PlayOneShot(clp_death);
				break;

			case "milestone":
				src_sfx.PlayOneShot(clp_mileStone);
				break;

			case "levelup":
				src_sfx.PlayOneShot(clp_lvlUp);
				break;

			}

		}

	}


}
