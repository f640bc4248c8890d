/*
 * Draws the GUI each frame. The running score shows while a game is on. The screen string set by
 * setScreen picks either a tutorial hint or game-over text with the counted score.
 */
using UnityEngine;

public class GUI_Handler : MonoBehaviour {

	GameManager script_manager;
	string screen = string.Empty;

	void Start () {
		script_manager = GetComponent<GameManager>();
	}

	public void setScreen(string val){
		screen = val;
	}

	void OnGUI () {

		if(GameManager.gameStarted && !GameManager.gameOver){
			GUI.Label(new Rect(10, 10, 200, 30), "Score: " + script_manager.getScore);
		}

		if(screen == "tutorial"){
			GUI.Label(new Rect(10, 50, 400, 30), "Release the mouse to let go of an orb");
		}else if(screen == "gameover"){

			GUI.Label(new Rect(10, 50, 200, 30), "Game over! Score: " + script_manager.getCountScore);

			// The && skips GUI.Button until the count-up has reached the real score, so Retry
			// appears only then. Pressing it sends retry to the object named Player.
			if(script_manager.getCountScore == script_manager.getScore && 
			   GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 20, 100, 40), "Retry")){
				GameObject.Find("Player").transform.SendMessage("retry");
			}

		}

	}
}
