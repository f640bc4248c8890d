/*
 * Converts screen positions to world positions for the stage edges. StartBoundary must run before
 * getBoundary; it moves four colliders just outside the screen and flattens them to z = 0.
 */
using UnityEngine;

public class StageBoundary{

	Camera Game_Cam; 
	Transform[] colliders = new Transform[4];

	int screenWidth ;
	int screenHeight ;
	
	public void StartBoundary () {

		screenWidth = Screen.width;
		screenHeight  = Screen.height ;

		for(int i = 0; i < 4; i++){
			colliders[i] = GameObject.Find("GameManager/Stage/Colliders/" + i).transform;
		}

		Game_Cam = Camera.main;  
		// Left and right sit 25 pixels outside the screen, bottom 5 below and top 50 above.
		colliders[0].position = Game_Cam.ScreenToWorldPoint( new Vector3(-25, screenHeight /2, 0));
		colliders[1].position = Game_Cam.ScreenToWorldPoint( new Vector3(screenWidth + 25, screenHeight /2, 0));
		colliders[2].position = Game_Cam.ScreenToWorldPoint( new Vector3(screenWidth /2, -5, 0));
		colliders[3].position = Game_Cam.ScreenToWorldPoint( new Vector3(screenWidth /2, screenHeight + 50, 0));

		for(int i = 0; i < 4; i++){
			colliders[i].position = new Vector3( colliders[i].position.x, colliders[i].position.y, 0);
		}

	}

	/// <summary>
	/// Returns left x, right x, bottom y and top y, in that order.
	/// </summary>
	public float[] getBoundary(){

		float[] boundaries = new float[4];
		boundaries[0] = colliders[0].position.x;
		boundaries[1] = colliders[1].position.x;
		boundaries[2] = colliders[2].position.y;
		boundaries[3] = colliders[3].position.y;

		return boundaries;

	}

	public float getEdgeScreen{

		// World x of the bottom-left pixel; needs no setup.
		get{
			return Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		}
	
	}
}
