/*
 * Keeps the score and static game-state flags. CalcScore plays the death sound, zeroes the
 * displayed count and shows the game-over screen; Update then counts up to the score, which
 * quickFinishScore ends at once.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static bool gameStarted;
	public static bool gameOver;
	public static bool displayingContinue;

	int score;
	float countScore;

	void Start () {
		new StageBoundary().StartBoundary();
	}

	void Update () {

		if(gameOver && countScore < score){

			// The step is score/120 per frame, so any score takes about 120 frames. For example,
			// 30 adds 0.25 per frame.
			countScore += score / 120f; //Counts up within about two seconds
			if(countScore > score){
				countScore = score;
			}

		}

	}

	public void addScore(bool add){

		if(add){
			score++;
		}else{
			score = 0;
		}

	}

	public int getScore{
		get{ return score;}
	}

	public int getCountScore{
		get{ return (int) countScore;}
	}

	public void CalcScore(){

		GetComponent<SoundManager>().play("death");
		countScore = 0;
		GetComponent<GUI_Handler>().setScreen("gameover");

	}

	public void quickFinishScore(){
		countScore = score;
	}
}
