/*
 * Controls the player, who latches onto the nearest hook, swings with it and is launched by a
 * mouse release. Update waits for delay to collect every Hook-tagged object. Then, while detached,
 * it picks the nearest hook and lets movePlayer pull, grab or release by distance. A grab snaps
 * one arm to its default pose through freezeConstaints and parents the player to the hook;
 * notAttatched undoes this and pushes the player away. On game over death breaks the ragdoll apart
 * once, and a later click finishes the score.
 */
using UnityEngine;
using System.Collections;
using AnimationOrTween;

public class PlayControls : MonoBehaviour {

	GameManager 	script_manager;
	GUI_Handler 	script_gui;
	SoundManager 	script_sound;
	ArmDefualtPositions script_defaultPos;

	public Transform 	prefab_line;
	public Transform	prefab_explosion;

	bool  attached;
	GameObject[] hooks ;
	float lastDistance = 1000;
	float distance;

	float distanceMagnet;
	float magnetDistance;
	float gravity = 9.4f;
	float magnetAttractionDist = 3;
	const float maxMagnetAttrDist = 3;
	float force = 2500;

	Transform parentHook;
	Transform[] tr_magnets = new Transform[2];
	Transform[] tr_arms = new Transform[2];

	float magnetAngle;
	Transform tr;
	int magnetAttachedIndex;
	int magnetRigidbodyIndex;

	bool linePrefabAdded = false;
	Transform tr_line;
	/// <summary>
	/// Hook last grabbed; checkHookDistance skips it until MoveOrbs clears it through LastOrb.
	/// </summary>
	Transform lastOrb;

	bool lineOn; 

	int timer;

	bool deathPlayed;


	void Start () {

		script_defaultPos = new ArmDefualtPositions();	
		script_manager = GameObject.Find("GameManager").GetComponent<GameManager>();
		script_sound = GameObject.Find("GameManager").GetComponent<SoundManager>();
		script_gui = GameObject.Find("GameManager").GetComponent<GUI_Handler>();

		tr = transform;

		tr_magnets[0] = GameObject.Find("Player/Graphics/MagnetL").transform;
		tr_magnets[1] = GameObject.Find("Player/Graphics/MagnetR").transform;
		tr_arms[0] = GameObject.Find("Player/Graphics/L_upperArm").transform;
		tr_arms[1] = GameObject.Find("Player/Graphics/R_upperArm").transform;

		timer = 0;

		StartCoroutine("delay");

	}

	IEnumerator delay(){
		yield return new WaitForSeconds(.1f);
		hooks = GameObject.FindGameObjectsWithTag("Hook");
	}

	void Update () {

		// Frame counter capped at 30; the first launch needs 30 frames after load.
		if(timer < 30){
			timer++;
		}

		// Skipped until delay has filled hooks, and skipped while the player has no rigidbody.
		if(hooks != null && !GameManager.gameOver && tr.rigidbody != null){ 

			if(!attached){
				checkHookDistance();
			}

			if(parentHook != null){
				movePlayer();
			}

			if(GameManager.gameStarted){
				
				script_manager.addScore(true);
					
				if(script_manager.getScore % 100 == 0 && script_manager.getScore != 0){
					script_sound.play("milestone");
				}
				
				if(Input.GetMouseButtonUp(0)){
					notAttatched();
					script_sound.play("launch");
				}
				
			}else{
				
				if(Input.GetMouseButtonUp(0) && !GameManager.gameOver && timer >= 30){
					GameManager.gameStarted = true;
					script_gui.setScreen("tutorial");
					notAttatched();
					script_sound.play("launch");
				}
				
			}

		}else if(GameManager.gameOver && !deathPlayed){
			// Destroy in death only takes effect at the end of the frame, so tr.rigidbody is still
			// usable below; deathPlayed makes this run once.
			death();
			tr.parent = null;
			freezeConstaints(false);
			tr.rigidbody.isKinematic = false;
			deathPlayed = true;

		}else if(GameManager.gameOver && !GameManager.displayingContinue){

			if(Input.GetMouseButtonUp(0)){
				script_manager.quickFinishScore();
			}

		}
	
	}

	/// <summary>
	/// The farther magnet's index goes into magnetAttachedIndex: when the left magnet (0) is
	/// closer, the index is 1 and magnetAngle is 0, otherwise the index is 0 and magnetAngle is
	/// 180.
	/// </summary>
	void checkClosesMagnet(){

		if(Vector3.Distance(tr_magnets[0].position, parentHook.transform.position) < 
		   Vector3.Distance(tr_magnets[1].position, parentHook.transform.position)){

			magnetAngle = 0;
			magnetAttachedIndex = 1;
			magnetRigidbodyIndex = 0;

		}else{

			magnetAngle = 180;
			magnetAttachedIndex = 0;
			magnetRigidbodyIndex = 1;

		}

	}
	
	void movePlayer(){
		
		distance = Vector3.Distance(tr.position, parentHook.transform.position);
		Physics.gravity = new Vector3(0, -gravity, 0);
		float angle;
			
		// Bands by distance to the hook: from 1.75 to 3 the player is pulled, from 1.7 to 1.75 it
		// grabs, at 1.7 or less it goes dynamic, and beyond 3 the line is removed.
		if(distance < magnetAttractionDist){

			checkClosesMagnet();

			if(distance > 1.75f){ //Player is closing in

				 tr.parent = null;
				 tr.rigidbody.isKinematic = false;
				 Vector3 tarDir = (parentHook.position - tr.position).normalized;
				 // Atan2 of the hook-to-player offset: a player directly right of the hook gives
				 // 0°, plus 180 when the right magnet is closer.
				 angle = Mathf.Atan2(tr.position.y - parentHook.transform.position.y, tr.position.x - parentHook.transform.position.x) * Mathf.Rad2Deg;
				 tr.rigidbody.velocity = tarDir * 15;
				 tr.eulerAngles = new Vector3(0, 0, angle + magnetAngle);	

			}else if(distance > 1.7f){
				
				if(!attached){
					freezeConstaints(true);
					script_sound.play("grab");

					// Grabbing a hook whose parent is named P_Orb scores and ends the game.
					if(parentHook.parent.name == "P_Orb"){
						tr.parent = null;
						script_manager.CalcScore();
						GameManager.gameOver = true;
					}

				}

				angle = Mathf.Atan2(tr.position.y - parentHook.transform.position.y, tr.position.x - parentHook.transform.position.x) * Mathf.Rad2Deg;
				attached = true;
				lastOrb = parentHook;
				tr.rigidbody.isKinematic = true;
				tr.parent = parentHook.transform;
				tr.eulerAngles = new Vector3(0, 0, angle + magnetAngle);	
				addLinePrefab();

			}else{

				linePrefabAdded = false;
				tr.rigidbody.isKinematic = false;
			}
			
		}else{
			
			if(tr_line != null)
				Destroy(tr_line.gameObject);
			
		}
		
	}
	
	/// <summary>
	/// Only acts while attached; lastOrb stays set so the same hook is not grabbed again at once.
	/// </summary>
	void notAttatched(){
		
		if(attached){

			freezeConstaints(false);
			tr.position = new Vector3(tr.position.x, tr.position.y, 0f);
			tr.rigidbody.isKinematic = false;
			tr.parent = null;
			linePrefabAdded = false;

			if(tr_line != null){
				Destroy(tr_line.gameObject);
			}

			// Relative push of 2500 left or right, depending on which side held the hook.
			if(magnetAttachedIndex == 0){
				tr.rigidbody.AddRelativeForce(Vector3.left * force);
			}else{
				tr.rigidbody.AddRelativeForce(Vector3.right * force);
			}

			attached = false;
			lastDistance = 1000;
		}
		
	}

	public Transform LastOrb{
		
		get{ return lastOrb;}
		set{ lastOrb = value;}
		
	}
	
	/// <summary>
	/// Keeps the nearest hook's Rotater child. With no hook within 1000 units, parentHook keeps its
	/// old value, and if the nearest is lastOrb, none is chosen.
	/// </summary>
	void checkHookDistance(){
		
		lastDistance = 1000;
		
		for(int i = 0; i < hooks.Length; i++){
			
			distance = Vector3.Distance(tr.position, hooks[i].transform.position);
			
			if(distance < lastDistance){
				lastDistance = distance;
				parentHook = hooks[i].transform.Find("Rotater");
			}
			
		}
		
		if(lastOrb == parentHook){
			parentHook = null;
		}
		
	}
	
	void addLinePrefab(){
		
		// At most one line per grab, and only when lineOn is set; it spawns at one magnet and is
		// parented to the other.
		if(!linePrefabAdded  && lineOn){

			tr_line = Instantiate(prefab_line ,tr_magnets[magnetAttachedIndex].position, transform.rotation) as Transform;

			if(magnetAttachedIndex == 0){
				tr_line.parent = tr_magnets[1];
			}else{
				tr_line.parent = tr_magnets[0];
			}

			tr_line.localEulerAngles = new Vector3(0, 0, 0);
			linePrefabAdded = true;
			
		}
		
	}
	
	void retry(){
		GameManager.gameStarted = false;
		GameManager.gameOver = false;
		Application.LoadLevel(2);
		timer = 0;
	}
	
	void reset(){
		timer = 0;
		GameManager.gameStarted = true;
		GameManager.gameOver = false;
		script_manager.addScore(false);
		linePrefabAdded = false;
		tr.position = new Vector3(0,0,0);
		tr.parent = null;
		attached = false;
		lastOrb = null;
		tr.rigidbody.isKinematic = false;
		tr.rigidbody.velocity = Vector3.zero;

		if(tr_line != null)
			Destroy(tr_line.gameObject);
	}

	/// <summary>
	/// With magnetAttachedIndex k, side 1 - k (the closer one) is snapped to its stored local pose
	/// and made kinematic. False releases that same side, so checkClosesMagnet must have run first.
	/// </summary>
	void freezeConstaints(bool freez){

		if(freez){

			if(magnetAttachedIndex == 0){
				tr_magnets[1].localPosition = script_defaultPos.returnArmPos("lower_right")[0];
				tr_magnets[1].transform.localEulerAngles = script_defaultPos.returnArmPos("lower_right")[1];
				tr_magnets[1].rigidbody.isKinematic = true;

				tr_arms[1].localPosition = script_defaultPos.returnArmPos("upper_right")[0];
				tr_arms[1].transform.localEulerAngles = script_defaultPos.returnArmPos("upper_right")[1];
				tr_arms[1].rigidbody.isKinematic = true;

			}else{

				tr_magnets[0].localPosition = script_defaultPos.returnArmPos("lower_left")[0];
				tr_magnets[0].transform.localEulerAngles = script_defaultPos.returnArmPos("lower_left")[1];
				tr_magnets[0].rigidbody.isKinematic = true;

				tr_arms[0].localPosition = script_defaultPos.returnArmPos("upper_left")[0];
				tr_arms[0].transform.localEulerAngles = script_defaultPos.returnArmPos("upper_left")[1];
				tr_arms[0].rigidbody.isKinematic = true;
			}

		}else{

			if(magnetAttachedIndex == 0){

				tr_magnets[1].rigidbody.isKinematic = false;
				tr_arms[1].rigidbody.isKinematic = false;

			}else{

				tr_magnets[0].rigidbody.isKinematic = false;
				tr_arms[0].rigidbody.isKinematic = false;
			}

		}

	}

	void death(){

		Instantiate(prefab_explosion , tr.position, tr.rotation);
		// Squared speed chooses the blast: under 20 uses 150, otherwise four times the squared
		// speed, so 25 gives 100.
		float velocity = tr.rigidbody.velocity.sqrMagnitude; 

		foreach (Transform child in tr.Find("Graphics")) {

			if(child.name == "body"){
				Destroy(child.Find("bodyback").GetComponent<SphereCollider>());
			}

			// Each Graphics child needs a CharacterJoint and a rigidbody; the joint is
			// disconnected before the force is applied.
			child.GetComponent<CharacterJoint>().connectedBody = null;

			if(velocity < 20){
				child.rigidbody.AddExplosionForce(150f, tr.position, 5);
			}else{
				child.rigidbody.AddExplosionForce(tr.rigidbody.velocity.sqrMagnitude * 4, tr.position, 5);
			}
			
			Destroy(child.GetComponent<CharacterJoint>());
		}

		Destroy(tr.GetComponent<Rigidbody>());

	}


	public bool IsAttached{
		get{return attached;}
	}


}
