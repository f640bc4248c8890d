/*
 * Scrolls two rows of six background tiles leftward, each row at its own speed and depth, and
 * moves any tile that passes the screen's left edge to the end of its row. Start lays the rows out
 * from the screen's bottom-left world point, and Update reads GameManager flags to set the speeds,
 * then moves and wraps the tiles.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	
	private const int bgAmount = 6;
	
	public Transform prefab_background1;
	public Transform prefab_background2;
	
	private Vector3 startposition;
	
	
	private Transform[] tr_bg1 = new Transform[bgAmount];
	private float bg1Width = 18.9f;
	private float bg1Speed = 3f;
	private int lastBg1Index = (bgAmount - 1);
	
	private Transform[] tr_bg2 = new Transform[bgAmount];
	private float bg2Width = 13.45f;
	private float bg2Speed = 2f;
	private int lastBg2Index = (bgAmount - 3);
	
	
	void Start ()
	{ 
		// Both rows start with tile 5 as the rightmost, which overrides the field initializer of
		// lastBg2Index.
		lastBg1Index = lastBg2Index = (bgAmount - 1);
		startposition = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)); //Gets the screen position
			
		for (int i=0; i<bgAmount; i++) { 
			tr_bg1 [i] = Instantiate (prefab_background1, 
		                          new Vector3 (startposition.x + (bg1Width * i), startposition.y, 1), 
		                          prefab_background1.rotation) as Transform;
			tr_bg2 [i] = Instantiate (prefab_background2, 
		                          new Vector3 (startposition.x + (bg2Width * i), startposition.y, 2), 
		                          prefab_background2.rotation) as Transform;
			
			tr_bg1 [i].parent = transform.Find ("Backgrounds");
			tr_bg2 [i].parent = transform.Find ("Backgrounds");
		}
	}
	
	void Update ()
	{ 
		if (GameManager.gameStarted && !GameManager.gameOver) {
			// The speeds keep their initial values of 3 and 2 until the game starts, and stay at 8
			// and 6 until game over sets them to zero.
			bg1Speed = 8f;
			bg2Speed = 6f;
		} else if (GameManager.gameOver) {
			bg1Speed = 0f;
			bg2Speed = 0f;
		}
		for (int i=0; i<bgAmount; i++) {
			// The speed is divided by 100, so a speed of 8 moves a tile 0.08 units each frame.
			tr_bg1 [i].position -= new Vector3 (bg1Speed / 100, 0, 0);
			tr_bg2 [i].position -= new Vector3 (bg2Speed / 100, 0, 0);
			
			if (tr_bg1 [i].position.x < startposition.x - 1f) {
				// The tile goes one width past the current rightmost tile so the row stays
				// seamless, and then it becomes the new rightmost.
				tr_bg1 [i].position = new Vector3 (tr_bg1 [lastBg1Index].position.x + bg1Width, startposition.y, 1);
				tr_bg1 [i].GetComponent<Building_1> ().changeMat ();
				
				lastBg1Index = i;
			}
			if (tr_bg2 [i].position.x < startposition.x - 1f) {
				tr_bg2 [i].position = new Vector3 (tr_bg2 [lastBg2Index].position.x + bg2Width, startposition.y, 2); 
				tr_bg2 [i].GetComponent<Building_2> ().changeMat ();
				
				lastBg2Index = i;
			}
		}
	}
}
