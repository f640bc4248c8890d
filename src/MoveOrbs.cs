/*
 * Manages a pool of seventeen orb instances as an endless scrolling row. Start spaces the orbs,
 * puts the player beside orb 2 and starts delayedStart, which ramps speedSlow each second. Update
 * moves the five active orbs and recycles any that pass the edge to the leading end with a new
 * height and role. It also moves the mirrored double orbs. On game over speed turns negative and
 * the row runs back.
 */
using UnityEngine;
using System.Collections;

public class MoveOrbs : MonoBehaviour {

	const int maxOrbs = 17;
	const int extraOrbs = 7;
	const int randomY = 5;
	public Transform orbPrefab;
	/// <summary>
	/// Slots 0–4 scroll, 5–9 are parked off screen, and 10–16 hold double orbs.
	/// </summary>
	Transform[] tr_orb = new Transform[maxOrbs];
	float screenEdge;
	float distanceX = 14;
	float distanceY;

	int lastIndex = 4;
	int maxOrbsMoving = 5;
	int currElectricIndex;
	int maxTwoOrbs = 6;
	int currTwoOrbIndex;
	ArrayList indexArray = new ArrayList();
	int doubleIndex;
	int lastDoubleIndex = 0;
	float randomYIndex;
	int currentRandomY;
	float lastRandomY;
	int police = 6;
	float speed = 18;
	float speedSlow = .5f;
	float currStartIndex = 5.0f;
	PlayControls script_player;
	bool gameOverset;

	void Start () {

		screenEdge = new StageBoundary().getEdgeScreen - 2;
		script_player = GameObject.Find("Player").GetComponent<PlayControls>();

		Transform tr_parentOrb = GameObject.Find("GameManager/Orbs").transform;

		// Spacing is 8: orb 0 sits at x = -16 and orb 2 at 0.
		distanceX = 8;
		for(int i = 0; i < maxOrbs; i++ ){

			tr_orb[i] = Instantiate(orbPrefab, new Vector3(40, 0, 0), transform.rotation) as Transform;
			tr_orb[i].eulerAngles = new Vector3(0, 180,0);

			if(i % 2 != 0){
				tr_orb[i].GetComponent<Orb>().setClockWise(false);
			}else{
				tr_orb[i].GetComponent<Orb>().setClockWise(true);
			}

			distanceY = setRandomY();

			if(i == 2){
				distanceY = 0f;
			}

			if(i < 2){
				tr_orb[i].GetComponent<Orb>().police();
			}

			tr_orb[i].position = new Vector3(distanceX * ( i - 2), distanceY, 0f);
			tr_orb[i].parent = tr_parentOrb;

		}

		GameObject.Find("Player").transform.position = (tr_orb[2].position) + new Vector3(1.8f, 0f, 0f);

		StartCoroutine("delayedStart");

	}

	void Update () {
	
		if(GameManager.gameStarted){
		
			if(GameManager.gameOver){

				// Speed falls by 1 per frame from 18 to -13, then holds at -14, which reverses the
				// move direction.
				if(speed > -13){
					speed-=1;
					setLastIndexGameOver();
				}else{
					speed = -14;
				}


			}

			moveNormalOrb(); 
			moveDoubleOrb();

		}

	}

	/// <summary>
	/// Two calls give random heights (-5 to 4); the third is derived from the second and lies on
	/// the other side of zero: -2 gives 3, 2 gives -3, 4 gives -4.
	/// </summary>
	float setRandomY(){

		if(currentRandomY < 2 ){

			currentRandomY++;
			lastRandomY = randomYIndex = Random.Range(-randomY, randomY);

		}else{

			if(lastRandomY <= 0 && lastRandomY >= -3){
				randomYIndex = lastRandomY  + 5;
			}else if(lastRandomY >= 0 && lastRandomY <= 3){
				randomYIndex = lastRandomY - 5;
			}else{
				randomYIndex = -(lastRandomY);
			}
			
			currentRandomY = 0;
		}

		if(randomYIndex > randomY){
			randomYIndex = randomY;
		}else if(randomYIndex < -randomY){
			randomYIndex = -randomY;
		}
	
		return randomYIndex;

	}

	/// <summary>
	/// Runs once per game over: the orb after the leading one, wrapping within 0–4, is the one
	/// recycled longest ago, so reversed recycling builds from that trailing orb.
	/// </summary>
	void setLastIndexGameOver(){

		if(!gameOverset){

			lastIndex++;
			if(lastIndex >= maxOrbsMoving){
				lastIndex = 0;
			}

			gameOverset = true;

		}

	}


	/// <summary>
	/// speedSlow goes 0.5, 0.55 and so on up to 1.0 at currStartIndex 10; before the game starts it
	/// re-arms without advancing.
	/// </summary>
	IEnumerator delayedStart(){
		yield return new WaitForSeconds(1.0f);

		speedSlow = currStartIndex/10;
		Debug.Log(speedSlow);

		if(currStartIndex < 10 && GameManager.gameStarted && !GameManager.gameOver){
		
			currStartIndex+=.5f;
			StartCoroutine("delayedStart");

		}

		if(!GameManager.gameStarted){
			StartCoroutine("delayedStart");
		}
		
	}


	/// <summary>
	/// The per-frame step is (speed / 100) * speedSlow, for example 0.09 units at speed 18 and
	/// speedSlow 0.5.
	/// </summary>
	void moveNormalOrb(){

		for(int i = 0 ; i < maxOrbsMoving; i++){

			tr_orb[i].position -= new Vector3((speed/100) * speedSlow , 0, 0);

			if(!GameManager.gameOver){
				
				if(tr_orb[i].position.x  <  screenEdge){
					
					tr_orb[i].position = new Vector3(tr_orb[lastIndex].position.x + distanceX, setRandomY() , 0); 
					lastIndex = i;
					
					if(script_player.LastOrb != null && tr_orb[i].name == script_player.LastOrb.name){
						script_player.LastOrb = null;
					}
					
					// From zero, recycles 1–6 are workers and the 7th is police with a double orb;
					// the police branch leaves currTwoOrbIndex at 1, so the next double comes one
					// recycle before the next police orb.
					if(currElectricIndex < police){
						currElectricIndex++;
						tr_orb[i].GetComponent<Orb>().worker();
					}else{
						tr_orb[i].GetComponent<Orb>().police();
						currElectricIndex = 0;
						addDoubleOrb();
						currTwoOrbIndex = 0;
					}
					
					if(currTwoOrbIndex < maxTwoOrbs){
						currTwoOrbIndex++; 
					}else{
						addDoubleOrb();
						currTwoOrbIndex = 0;
					}
					
					
				}
				
			}else{
				
				if(tr_orb[i].position.x > -(screenEdge)){
					
					tr_orb[i].position = new Vector3(tr_orb[lastIndex].position.x - distanceX, setRandomY() , 0);
					lastIndex = i;
					
					if(script_player.LastOrb != null && tr_orb[i].name == script_player.LastOrb.name){
						script_player.LastOrb = null;
					}
					
					if(currElectricIndex < police){
						currElectricIndex++;
						tr_orb[i].GetComponent<Orb>().worker();
					}else{
						tr_orb[i].GetComponent<Orb>().police();
						currElectricIndex = 0;
						addDoubleOrb();
						currTwoOrbIndex = 0;
					}
					
					if(currTwoOrbIndex < maxTwoOrbs){
						currTwoOrbIndex++; 
					}else{
						addDoubleOrb();
						currTwoOrbIndex = 0;
					}
					
					
				}
				
			}

		}

		for(int i = maxOrbsMoving; i < 10; i++){

			tr_orb[i].position = new Vector3(i * 10, 0, 0);

		}
		
	}

	void moveDoubleOrb(){

		if(indexArray.Count > 0){

			for(int i = 0; i < indexArray.Count; i++){

				doubleIndex = (int) indexArray[i];
				tr_orb[doubleIndex].position -= new Vector3((speed/100) * speedSlow , 0, 0);

				if(tr_orb[doubleIndex].position.x < screenEdge){

					indexArray.Remove(indexArray[i]);

				}
			}

		}


	}

	/// <summary>
	/// Uses slot 10 when none is active, otherwise the next slot up to 16. It places the double at
	/// the leading orb's x with height mirrored: 2 gives -4, -2 gives 4, 5 gives -5.
	/// </summary>
	void addDoubleOrb(){

		if(indexArray.Count == 0){
			lastDoubleIndex = 10;
		}else if(lastDoubleIndex < maxOrbs - 1){
			lastDoubleIndex++;
		}else{
			lastDoubleIndex = 10;
		}

		if(tr_orb[lastIndex].position.y >= 0){
			
			if(tr_orb[lastIndex].position.y <= 3){
				
				tr_orb[lastDoubleIndex].position = tr_orb[lastIndex].position + new Vector3(0, -6, 0); 
				
			}else{
				
				tr_orb[lastDoubleIndex].position = new Vector3(tr_orb[lastIndex].position.x, tr_orb[lastIndex].position.y * -1, 0); 
				
			}
			
		}else{
			
			if(tr_orb[lastIndex].position.y >= -3){
				
				tr_orb[lastDoubleIndex].position = tr_orb[lastIndex].position + new Vector3(0, 6, 0); 
				
			}else{
				
				tr_orb[lastDoubleIndex].position = new Vector3(tr_orb[lastIndex].position.x, tr_orb[lastIndex].position.y * -1, 0); 
				
			}
			
		}


		// Boxed ints compare by value, so the slot is listed once, at the end.
		indexArray.Remove(lastDoubleIndex); //Remove last
		indexArray.Add(lastDoubleIndex); //Add index back again

	}


}
