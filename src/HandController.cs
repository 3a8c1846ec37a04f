/*
 * Drives the level-select screen: mouse motion nudges the hand model and pans a camera gimbal, and
 * a click picks a level node to zoom into. With no node selected, the render camera eases back to
 * its rest pose while the gimbal moves within its bounds. A left click casts a ray from the render
 * camera; if it hits an unlocked LevelNode, the gimbal position is stored and targeting starts.
 * While targeting, the camera eases toward the node's camPos, a right click backs out, and another
 * left click loads the node's scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HandController : MonoBehaviour {

	public float moveSpeed;
	public float returnLerpSpeed;
	Vector3 startPos;
	public Transform renderCamTr;
	public float rendCamSpeed;
	public AudioSource source;
	public AudioClip[] moveClips;
	public float moveThreshold;

	public float camTop;
	public float camBot;
	public float camRig;
	public float camLef;

	public float targetLerpSpeed;
	bool isTargettingNode = false;

	Vector3 targetPos;
	Quaternion targetRot;
	public Transform rendGimTr; //for kb/m movement of camera

	Vector3 rendStartPos;
	Quaternion rendStartRot;

	LevelNode selectedNode;

	public UISounds uiSound;


	Vector3 lastGimPos;

	public GameObject pcCursor;

	/// <summary>
	/// The cursor is locked and hidden for mouse control. rendStartPos and rendStartRot record the
	/// render camera's starting local pose, which the untargeted state eases back to. The gimbal is
	/// restored from the saved key, or keeps its current position if nothing is saved.
	/// </summary>
	void Awake(){
		startPos = transform.position;
		source = GetComponent<AudioSource>();
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;

		float camDepth = renderCamTr.localPosition.z;
		rendGimTr.position = ES3.Load <Vector3> ("levelSelectCameraPosition", rendGimTr.position);
		Vector3 camStartPos = renderCamTr.localPosition;
		camStartPos.z = camDepth;
		renderCamTr.localPosition = Vector3.zero;
		rendStartPos = camStartPos;
		rendStartRot = renderCamTr.localRotation;
	}

	void OnApplicationQuit(){
		// While a node is targeted, the gimbal position captured at selection time is saved
		// instead of the current one.
		if(!isTargettingNode){
			ES3.Save ("levelSelectCameraPosition", rendGimTr.position);
		}

		if(isTargettingNode){
			ES3.Save ("levelSelectCameraPosition", lastGimPos);
		}

		ES3.Save ("levelsCompleted", LevelSuccess.levelsCompleted);
		ES3.Save ("levelScores", LevelSuccess.levelScores);
	}

	void Update () {

		//move hands
		Vector3 currentPos = transform.position;
		// Hands move back toward startPos by the fraction returnLerpSpeed each frame and are then
		// offset by this frame's mouse delta, so they drift home once the mouse stops.
		currentPos = Vector3.Lerp(currentPos, startPos, returnLerpSpeed);
		transform.position = currentPos;

		float xMov = Input.GetAxis("Mouse X") * moveSpeed;
		float yMov = Input.GetAxis("Mouse Y") * moveSpeed;

		transform.Translate(xMov * Time.deltaTime, 0, yMov * Time.deltaTime);

		//move the camera when highlighted
		if(!isTargettingNode){
			renderCamTr.localPosition = Vector3.Lerp(renderCamTr.localPosition, rendStartPos, targetLerpSpeed);
			renderCamTr.localRotation = Quaternion.Slerp(renderCamTr.localRotation, rendStartRot, targetLerpSpeed);

			//KB and M control
			Vector3 kbmRendPos = rendGimTr.transform.localPosition;
			// The gimbal is clamped to minX..maxX and minY..maxY in local space.
			if(kbmRendPos.x + xMov* rendCamSpeed > minX){
				kbmRendPos.x += xMov * rendCamSpeed;
			}else{
				// Example: with minX -5, x at -4.8 and a step of -0.5, the sum -5.3 is not above
				// -5, so x is set to exactly -5.
				kbmRendPos.x = minX;
			}

			if(kbmRendPos.x > maxX){
				kbmRendPos.x = maxX;
			}

			if(kbmRendPos.y + yMov * rendCamSpeed > minY){
				kbmRendPos.y += yMov * rendCamSpeed;
			}else{
				kbmRendPos.y = minY;
			}

			if(kbmRendPos.y > maxY){
				kbmRendPos.y = maxY;
			}
				

			//manual control of gimbal pos
			rendGimTr.transform.localPosition = kbmRendPos;

		}

		//a node has been selected; lerp camera towards node
		if(isTargettingNode){
			// Position and rotation use world space here, unlike the local-space rest pose above.
			renderCamTr.position = Vector3.Lerp(renderCamTr.position, targetPos, targetLerpSpeed);
			renderCamTr.rotation = Quaternion.Slerp(renderCamTr.rotation, targetRot, targetLerpSpeed);

			if(Input.GetMouseButtonDown(1)){
				//right click, deselect
				isTargettingNode = false;
				pcCursor.SetActive(true);
				// Nodes without a box skip the model swap and the deselect sound, but their info
				// panel is still hidden.
				if(selectedNode.box != null){
					selectedNode.box.SetActive(true);
					selectedNode.levelModel.SetActive(false);
					uiSound.source.clip = uiSound.deselectNode;
					uiSound.source.Play();
				}

				selectedNode.ToggleMapInfoPanel(false);


			}
		}

		//put stuff down sound
		if(Mathf.Abs(xMov) > moveThreshold || Mathf.Abs(yMov) > moveThreshold){
			// A new random clip is assigned on every fast frame, but playback starts only when
			// nothing is playing, so a sound is not restarted partway through.
			source.clip = moveClips[Random.Range(0, moveClips.Length)];
			if(!source.isPlaying){
				source.Play();
			}
		}

		//load new scene
		if(Input.GetMouseButtonDown(0)){ //on left click
			if(isTargettingNode){
				// The cursor is released and the gimbal position saved before the scene named by
				// the node is loaded.
				if(!selectedNode.levelLocked){
					Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
					ES3.Save ("levelSelectCameraPosition", lastGimPos);
					SceneManager.LoadScene(selectedNode.levelSceneName);

				}
			}else{
				//we haven't selected, so do selection raycast
				Ray clickRay = new Ray(renderCamTr.position, renderCamTr.forward);
				Debug.DrawRay(clickRay.origin, clickRay.direction, Color.black, 3);

				RaycastHit hitInfo;
				if(Physics.Raycast(clickRay, out hitInfo)){
					if(hitInfo.transform.tag == "LevelNode"){
						//check if we can level select
						if(hitInfo.transform.parent.GetComponent<LevelNode>().levelLocked){
							uiSound.source.clip = uiSound.selectLockedNode;
							uiSound.source.Play();
						}else{
							lastGimPos = rendGimTr.position;
							print ("saved lastPos");
							uiSound.source.clip = uiSound.selectNode;
							uiSound.source.Play();
							isTargettingNode = true;
							pcCursor.SetActive(false);
							selectedNode = hitInfo.transform.parent.GetComponent<LevelNode>();

							if(selectedNode.box!=null){
								selectedNode.box.SetActive(false);
								selectedNode.levelModel.SetActive(true);
							}

							selectedNode.ToggleMapInfoPanel(true);

							targetPos = hitInfo.transform.parent.GetComponent<LevelNode>().camPos.position;
							targetRot = hitInfo.transform.parent.GetComponent<LevelNode>().camPos.rotation;

						}

					}
				}
			}
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			SceneManager.LoadScene(0);
		}

	}

	public static float moveMult = 0.006f;

	public float minX;
	public float maxX;
	public float minY;
	public float maxY;



}
