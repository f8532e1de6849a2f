/*
 * Places 3D modules loaded from asset bundle files in front of a camera and over a textured
 * background plane, and lets touches drag, pinch-scale and twist them. Start sizes the plane and
 * creates two slot arrays that share indexes. Update then reads touches each frame: a one-finger
 * press raycasts to pick a module, which later drags and two-finger gestures act on. The other
 * methods take string arguments, parse them, and then change the background or camera pitch, load
 * or unload modules, or report positions and the selected slot through openCameraPlugIn. Placement
 * values set before a load wait in sentinel-valued fields until the next created module uses them.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class MoveWashMashine1 : MonoBehaviour
{
	public Transform plane;
	/// <summary>
	/// Screen positions filled per slot by the two coordinate-reporting methods; empty slots report
	/// 0.
	/// </summary>
	private float[] coordinateX = new float[5];
	private float[] coordinateY = new float[5];
	
	public Camera mainCamera;
	
	public Texture[] textures;
	public Texture[] darkTextures;
	
	public float maxDistance;
	public float minDistance;
	
	public int maxModuleCount;
	
	/// <summary>
	/// Slot i of wwwPool holds the download that the module in slot i of transformPool came from;
	/// load and unload code always sets or clears both together.
	/// </summary>
	private WWW[] wwwPool;
	private Transform[] transformPool;
	
	private float photoAngle;
	
	/// <summary>
	/// The four customized fields and needToBeInsteadedObjIndex use -1 or 999 to mean "not set";
	/// the next load reads each one once and then resets it to that value.
	/// </summary>
	private float customizedModuleAngle;
	private float customized2DCoordinateX;
	private float customized2DCoordinateY;
	private float customized3DRotationAngleAroundX;
	
	private int needToBeInsteadedObjIndex;
	
	public float scaleRate;
	private float scaleDistance;
	
	private float lastScale;
	private float currentScale;
	public float maxScale;
	public float minScale;
	
	public float pinchThresholds;
	
	private Vector2 oldPosition1;
	private Vector2 oldPosition2;
	
	private Vector3 oldHitPosition;
	private Vector3 oldTouchPosition;
	
	private float oldDistance;
	private float oldHitDistance;
	
	private RaycastHit hit;
	public float moveSpeed;
	private Ray ray;
	
	private Transform selectedObj;
	private Transform rotateObj;
	private Transform currentSelectedModule;
	
	private int touchCount;
	private int touchStatus;
	//1:moving 2:scale/rotate 3:scale
	
	private bool rotating = false;
	private bool scaling = false;
	private bool rotatingVerical = false;
	public float rotateVDistance;
	private float lastAngle;
	private float angleDegrees_old;
	private float angleDegreesDiff;
	private float currentRotateVDistance;
	private Vector2 oldTouchPos;
	private Vector2 newTouchPos;
	private Vector2 diffPos;
	
	/// <summary>
	/// Every download that has produced a module; it is searched by url before a file is downloaded
	/// again.
	/// </summary>
	private ArrayList loadedBunlde;
	
	private float W;
	private float H;

	//==========UNITY LIFE CYCLE START=============	
	// Use this for initialization
	void Start ()
	{
		customizedModuleAngle = -1;
		customized2DCoordinateX = 999f;
		customized2DCoordinateY = 999f;
		customized3DRotationAngleAroundX = 999f;
		needToBeInsteadedObjIndex = 999;
		
		loadedBunlde = new ArrayList();
		W = Screen.width;
		H = Screen.height;
		// Halves the inspector value once, so the value used at run time is half of what was set.
		rotateVDistance = rotateVDistance * 0.5f;
		wwwPool = new WWW[maxModuleCount];
		transformPool = new Transform[maxModuleCount];
		
		// The ratio is formatted to a string and parsed back by setAspectRate; for a 1080x1920
		// screen it becomes 0.5625.
		setAspectRate(""+W/H);
		// Replaces any inspector value with a tenth of the screen width, for example 108 on a
		// 1080-wide screen.
		pinchThresholds = W/10.0f;
		openCameraPlugIn.Init();
	}

	// Update is called once per frame
	void Update ()
	{
		// The two-finger branch always returns, so the one-finger code below never runs in the
		// same frame.
		if(Input.touchCount==2){
			if(Input.GetTouch(0).phase==TouchPhase.Moved&&Input.GetTouch(1).phase==TouchPhase.Moved&&rotateObj){
				Vector2 finger1 = Input.GetTouch(0).position;
				Vector2 finger2 = Input.GetTouch(1).position;
				if(scaling==false){
					touchStatus = 3;
					oldPosition1 = Input.GetTouch(0).position;
					oldPosition2 = Input.GetTouch(1).position;
					// rotateObj is set by an earlier one-finger hit; with none, or a destroyed one,
					// the gesture does nothing.
					lastScale = rotateObj.localScale.x;
					scaling = true;
				}
				// isEnlarge also refreshes currentScale from the finger spread. For example, with
				// scaleRate 0.1 and a spread growing from 100 to 150 px, scaleDistance is 5 and
				// currentScale 0.5, so the scale becomes lastScale + 0.167. It is always measured
				// from the spread at the gesture's start and not added up frame by frame.
				if(isEnlarge(oldPosition1,oldPosition2,finger1,finger2)==true){
					if(rotateObj.localScale.x<maxScale){
						rotateObj.localScale = new Vector3(lastScale+currentScale/3.0f,lastScale+currentScale/3.0f,lastScale+currentScale/3.0f);
					}
				}else{
					if(rotateObj.localScale.x>minScale){
						rotateObj.localScale = new Vector3(lastScale-currentScale/3.0f,lastScale-currentScale/3.0f,lastScale-currentScale/3.0f);
					}
				}
				
				// Rotation runs in the same frame as scaling, so touchStatus ends at 2. The y
				// angle moves three times against the change in the finger line's angle: a 10°
				// turn of the fingers sets y to lastAngle - 30.
				if(rotateObj){
					touchStatus = 2;
					if(rotating==false){
						oldPosition1 = Input.GetTouch(0).position;
						oldPosition2 = Input.GetTouch(1).position;
						Vector2 v = oldPosition1 - oldPosition2;
						float angleRadians = Mathf.Atan2(v.y, v.x);
						angleDegrees_old = angleRadians * Mathf.Rad2Deg;
						lastAngle = rotateObj.rotation.eulerAngles.y;
						rotating = true;
					}
					Vector2 v2 = finger1 - finger2;
					float angleRadians2 = Mathf.Atan2(v2.y, v2.x);
					float angleDegrees_new = angleRadians2 * Mathf.Rad2Deg;
					angleDegreesDiff = angleDegrees_new - angleDegrees_old;
					rotateObj.rotation = Quaternion.Euler(rotateObj.rotation.eulerAngles.x,0-angleDegreesDiff*3+lastAngle,rotateObj.rotation.eulerAngles.z);
				}
			}else if(Input.GetTouch(0).phase==TouchPhase.Ended||Input.GetTouch(1).phase==TouchPhase.Ended){
				touchStatus = 0;
				rotating = false;
				rotatingVerical = false;
				scaling = false;
				angleDegreesDiff = 0;
				selectedObj = null;
			}else if(Input.GetTouch(0).phase==TouchPhase.Began||Input.GetTouch(1).phase==TouchPhase.Began){
				touchStatus = 0;
				rotating = false;
				rotatingVerical = false;
				scaling = false;
				angleDegreesDiff = 0;
				selectedObj = null;
			}
			return;
		}
		

		// Statuses 2 and 3 survive until a two-finger Ended or Began resets them, which stops a
		// leftover single finger from dragging right after a pinch.
		if(Input.touchCount ==1 && touchStatus!=2 && touchStatus!=3){
			if(selectedObj!=null){
				if(Input.GetTouch(0).phase==TouchPhase.Moved){
					touchStatus = 1;
					newTouchPos = Input.GetTouch(0).position;
					diffPos = newTouchPos-oldTouchPos;
					ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
					// The grabbed point is kept at the object's current distance from the ray
					// origin, so horizontal finger motion maps to world x at that depth.
					float distance = Vector3.Distance(selectedObj.position, this.ray.origin);
					Vector3 diff = ray.GetPoint(distance)- oldTouchPosition;
					// Vertical finger motion is divided by 10 and split along the camera pitch.
					// With photoAngle 30 and a 50 px rise, y moves 5·cos30° ≈ 4.33 and z moves
					// 5·sin30° = 2.5.
					double angleR = System.Math.PI/180 * photoAngle;
					double moveY = diffPos.y/10*System.Math.Cos(angleR);
					double moveZ = diffPos.y/10*System.Math.Sin(angleR);
					selectedObj.position = new Vector3(oldHitPosition.x+diff.x,oldHitPosition.y+(float)moveY,oldHitPosition.z+(float)moveZ);
				}
				if(Input.GetTouch(0).phase==TouchPhase.Ended){
					selectedObj = null;
					touchStatus = 0;
				}
			}else{
				if(Input.GetTouch(0).phase==TouchPhase.Began){
					ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
					if(Physics.Raycast(ray,out hit,1000)){
						// A hit on a child selects its direct parent, so a whole module moves as
						// one; deeper nesting selects only one level up.
						if(hit.transform.parent==null){
							currentSelectedModule = selectedObj = hit.transform;
							rotateObj = hit.transform;
						}else{
							currentSelectedModule = selectedObj = hit.transform.parent;
							rotateObj = hit.transform.parent;
						}
						// Start values for the drag: the finger position, the hit transform's
						// position, and the world point under the finger at the object's distance.
						oldTouchPos = Input.GetTouch(0).position;
						oldHitPosition = hit.transform.position;
						float distance = Vector3.Distance(selectedObj.position, this.ray.origin);
						oldTouchPosition = ray.GetPoint(distance);
					}
				}
			}
		}
	}
	//==========UNITY LIFE CYCLE END=============
	
	//==========UNITY METHOD START=============
	private void setAspectRate(string str_aspectRate){
		// The camera and the plane both take the parsed ratio; the plane's x scale is ratio ×
		// 35.29209, about 19.85 for 0.5625.
		float aspectRate = float.Parse(str_aspectRate);
		mainCamera.aspect = aspectRate;
		print("mainCamera.aspect="+mainCamera.aspect);
		plane.localScale = new Vector3(mainCamera.aspect*35.29209f,0,35.29209f);
		mainCamera.ResetAspect();
	}
	
	private void setCustomizedModuleAngle(string str_angle){
		customizedModuleAngle = float.Parse(str_angle);
	}
	
	private void setCustomized3DAngleRotationAroundX(string str_angle){
		customized3DRotationAngleAroundX = float.Parse(str_angle);
	}
	
	private void setCustomized2DCoordinateX(string str_x){
		customized2DCoordinateX = float.Parse(str_x);
	}
	
	private void setCustomized2DCoordinateY(string str_y){
		customized2DCoordinateY = float.Parse(str_y);
	}
	
	private void setNeedToBeInsteadedObjIndex(string str_index){
		needToBeInsteadedObjIndex=int.Parse(str_index);
	}
	
	private void setPhotoAngle(string str_angle){
		photoAngle = float.Parse(str_angle);
		//max:80 min:-30
		if(photoAngle>80f){
			photoAngle = 80f;
		}else if(photoAngle<-30f){
			photoAngle = -30f;
		}
		
		mainCamera.transform.rotation = Quaternion.Euler(photoAngle, mainCamera.transform.rotation.eulerAngles.y,mainCamera.transform.rotation.eulerAngles.z);
	}
	
	private void GiveMeAllCoordinateInScreen(){
		// Loops over every slot; an empty slot gets 0,0 and is not skipped, so the reported arrays
		// stay index-aligned with the slots.
		for(int i=0;i<maxModuleCount;i++)
		{
			if(transformPool[i]!=null){
				Transform currentModule = transformPool[i];
				Vector3 currentModuleCoordinate = mainCamera.WorldToScreenPoint(currentModule.position);
				coordinateX[i] = currentModuleCoordinate.x;
				coordinateY[i] = currentModuleCoordinate.y;
			}else{
				coordinateX[i] = 0;
				coordinateY[i] = 0;
			}
		}
		openCameraPlugIn.GiveMeAllCoordinateInScreenCallback(coordinateX,coordinateY);
	}
	
	void openCamera(){
		openCameraPlugIn.OpenCamera();
	}
	
	void changeBg(string message){
		int index = int.Parse(message);
		// Loads a texture by index, resets any tint to white, then signals openCameraPlugIn.
		plane.renderer.material.mainTexture = textures[index];
		plane.renderer.material.color = Color.white;
		openCameraPlugIn.NextScreenCallBack();
	}
	
	void giveMeSelectedModuleIndexInArray(){
		// Reports only the first slot holding the selected module; when none matches, no callback
		// is made.
		for(int i=0;i<maxModuleCount;i++)
		{
			if(currentSelectedModule!=null&&transformPool[i]!=null){
				if(currentSelectedModule.Equals(transformPool[i])){
					openCameraPlugIn.GiveMeCurrentSelectedModuleIndexInArray(i);
					print("index="+i);
					break;
				}
			}
		}
	}
	
	int GetSelectedModuleIndexInArray(){
		for(int i=0;i<maxModuleCount;i++)
		{
			if(currentSelectedModule!=null&&transformPool[i]!=null){
				if(currentSelectedModule.Equals(transformPool[i])){
					return i;
				}
			}
		}
		// -1 means no module is selected or it is in no slot.
		return -1;
	}
	
	void GiveMeSelectedCoordinateInScreen(){
		for(int i=0;i<maxModuleCount;i++)
		{
			if(transformPool[i]!=null){
				Transform currentModule = transformPool[i];
				Vector3 currentModuleCoordinate = mainCamera.WorldToScreenPoint(currentModule.position);
				coordinateX[i] = currentModuleCoordinate.x;
				coordinateY[i] = currentModuleCoordinate.y;
			}else{
				coordinateX[i] = 0;
				coordinateY[i] = 0;
			}
		}
		int index = GetSelectedModuleIndexInArray();
		if(index==-1){
			openCameraPlugIn.GiveMeSelectedCoordinateInScreenCallback(-1,-1);
		}else{
			// The slot's coordinates were refreshed by the loop above; -1,-1 is sent when the
			// selection is in no slot.
			openCameraPlugIn.GiveMeSelectedCoordinateInScreenCallback(coordinateX[index],coordinateY[index]);
		}
	}
	
	void setSelectedObjUseArrayIndex(string str_index){
		int index = int.Parse(str_index);
		// Changes only the module used by the index and texture methods; touch gestures still act
		// on selectedObj and rotateObj.
		if(transformPool[index]!=null){
			currentSelectedModule = transformPool[index];
		}
	}
	
	void changeTextureOfSectedObjUseTextureName(string texturename){
		for(int i=0;i<maxModuleCount;i++)
		{
			if(currentSelectedModule!=null&&transformPool[i]!=null){
				if(currentSelectedModule.Equals(transformPool[i])){
					WWW www = wwwPool[i];
					print("tmpWWW.url="+www.url);
					if(www!=null){
						print ("texturename=" + texturename);
						// Looks up the texture by name in the bundle that created the selected
						// module; only a Texture2D result is applied.
						Object obj = www.assetBundle.Load(texturename);
						print ("obj="+obj);
						Texture2D tmpTexture = (Texture2D) obj;
						print("1.tmpTexture=" + tmpTexture);
						if (tmpTexture != null) {
							// The list starts with the module's root, and the loop stops at the
							// first transform with a collider, so only that part's materials get
							// the texture.
							Transform[] transformArray = transformPool [i].GetComponentsInChildren<Transform>();
							foreach (Transform subTransform in transformArray) {
								if (subTransform.collider != null) {
									print ("find body:" + subTransform);
									Material[] tmpMaterialArray = subTransform.renderer.materials;
									foreach(Material material in tmpMaterialArray){
										material.mainTexture = tmpTexture;
										print ("material.mainTexture=" + material.mainTexture);
									}
									print ("transformPool[i]=" + transformPool [i]);
									break;
								}
							}
						}
					}
				}
			}
		}
	}
	//==========UNITY METHOD END=============
	//==========PARAMETERS CONTROLLED BY UNITY===========
	void changeDarkBg(string message){
		int index = int.Parse(message);
		// Unlike changeBg, this leaves the material color unchanged and makes no plug-in callback.
		plane.renderer.material.mainTexture = darkTextures[index];
	}
	
	void changeBgUseImageBytes(string _length){
		int length = int.Parse(_length);
		Texture2D tmp = new Texture2D(640,640);
		byte[] data = new byte[length];
		data = openCameraPlugIn.GetCameraData();
		// LoadImage replaces the 640x640 placeholder size with the image's own dimensions.
		tmp.LoadImage(data);
		plane.renderer.material.mainTexture = tmp;
	}
	
	void changeBgUseImageFileOnIOS(string filename){
		StartCoroutine(changeBgUseImageFileOnIOS_thread(filename));
	}
	
	private IEnumerator changeBgUseImageFileOnIOS_thread(string filename){
		string filepath = "file://" + Application.persistentDataPath + "/"  + filename;
		WWW www = new WWW(filepath);
		yield return www;
		plane.renderer.material.mainTexture = www.texture;
		plane.renderer.material.color = Color.white;
		openCameraPlugIn.NextScreenCallBack();
	}
	
	void loadAssetBundleUseFileName(string filename){
		StartCoroutine(loadAssetBundleUseFileName_thread(filename));
	}
	
	private IEnumerator loadAssetBundleUseFileName_thread(string filename){
		WWW www = null;
		bool isCreated = false;
		
		// The same file-to-url rule is used by unloadAssetBundleUseFileName, which matches on it.
		string filepath = "file://" + Application.persistentDataPath + "/"  + filename+".assetBundle";
		foreach(WWW loaded in loadedBunlde){
			if(filepath.Equals(loaded.url)){
				www = loaded;
				isCreated = true;
				break;
			}
		}
		for(int i=0;i<maxModuleCount;i++)
		{
			if(wwwPool[i]!=null&&filepath.Equals(wwwPool[i].url)){
				www = wwwPool[i];
				print("already created from assetbundle clone it :www="+www);
				isCreated = true;
				break;
			}
		}
		// Only a file with no live download is fetched; in any other case the earlier download and
		// its bundle are reused.
		if(isCreated==false){
			print("first create from assetbundle!!!");
			www = new WWW(filepath);
			yield return www;
		}
		print("www="+www);
		if(www.isDone&&www.error==null)
		{
			AssetBundle assetBundle = www.assetBundle;
			print("assetBundle="+assetBundle);
			
			// The asset inside the bundle must have the same name as the file and be loadable as a
			// Transform.
			AssetBundleRequest assetRequest = assetBundle.LoadAsync(filename,typeof(Transform));
			yield return assetRequest;
			
			int i=0;
			int max = maxModuleCount;
			Vector3 tmpPosition = new Vector3(0,0,0);
			Vector3 tmpScale = new Vector3(0,0,0);
			Quaternion tmpRotation = Quaternion.Euler(0,0,0);
			print("i="+i+"maxModuleCount="+maxModuleCount);
			// For a replacement, the loop is narrowed to the one occupied slot, and that slot's
			// pose is saved before its module is destroyed. If the slot is empty, the request is
			// dropped and the first free slot is used.
			if(needToBeInsteadedObjIndex!=999){
				if(wwwPool[needToBeInsteadedObjIndex]!=null){
					i=needToBeInsteadedObjIndex;
					max = needToBeInsteadedObjIndex+1;
					print ("unload  at wwwPool's index:"+needToBeInsteadedObjIndex+" obj is:"+transformPool[i]);
					tmpPosition = transformPool[i].position;
					tmpScale = transformPool[i].localScale;
					tmpRotation = transformPool[i].rotation;
					unloadAssetBundleUseArrayIndex(""+i);
				}
				needToBeInsteadedObjIndex=999;
			}
			for(;i<max;i++)
			{
				// Takes the first free slot. When every slot is full, nothing is created and no
				// callback is made.
				if(wwwPool[i]==null){
					Transform _transform = (Transform)Instantiate(assetRequest.asset);
					_transform.localScale = new Vector3(15f,15f,15f);
					print("_transform.childCount="+_transform.childCount);
					if(_transform.childCount==0){
						// A model with no children gets a box collider on its root so a touch
						// raycast can hit it.
						_transform.gameObject.AddComponent("BoxCollider");
						print("_transform.renderer.material.mainTexture="+_transform.renderer.material.mainTexture);
					}
					float DY = 100;
					if(customized2DCoordinateY!=999f){
						DY=customized2DCoordinateY;
						customized2DCoordinateY=999f;
					}
					// Without a custom x the ray still starts at screen x 999, but only the y and
					// z of its point 107.0972 units away are used below. The model's own x is
					// kept.
					Ray ray = mainCamera.ScreenPointToRay(new Vector2(customized2DCoordinateX,DY));
					Vector3 initPositon = ray.GetPoint(107.0972f);
					if(customized2DCoordinateX!=999f){
						_transform.position = initPositon;//init module in scene
						customized2DCoordinateX = 999f;
					}else{
						_transform.position = new Vector3(_transform.position.x,initPositon.y,initPositon.z);//init module in scene
					}
					if(customizedModuleAngle!=-1){
						_transform.rotation = Quaternion.Euler(_transform.rotation.eulerAngles.x,_transform.rotation.eulerAngles.y+customizedModuleAngle,_transform.rotation.eulerAngles.z);
						customizedModuleAngle=-1;
					}
					if(customized3DRotationAngleAroundX!=999f){
						_transform.rotation = Quaternion.Euler(customized3DRotationAngleAroundX,_transform.rotation.eulerAngles.y,_transform.rotation.eulerAngles.z);
						customized3DRotationAngleAroundX=999f;
					}
					
					// A saved pose from a replaced module overrides the placement above; x
					// rotation keeps the value just set.
					if(tmpPosition!=new Vector3(0,0,0)){
						_transform.position = tmpPosition;
						_transform.localScale = tmpScale;
						_transform.rotation = Quaternion.Euler(_transform.rotation.eulerAngles.x,tmpRotation.eulerAngles.y,tmpRotation.eulerAngles.z);
					}
					
					transformPool[i] = _transform;
					wwwPool[i] = www;
					// One download can back several slots, but it is listed once.
					if(loadedBunlde.Contains(www)==false){
						loadedBunlde.Add(www);
					}
					print("create "+transformPool[i]+"at index:"+i);
					print("transform.position : x="+_transform.position.x+"y="+_transform.position.y+"z="+_transform.position.z);
					print("transform.scale="+_transform.localScale.x+"scaleY="+_transform.localScale.y+"scaleZ="+_transform.localScale.z);
					print("transform.rotation="+_transform.rotation.eulerAngles.x+"rotationY="+_transform.rotation.eulerAngles.y+"rotationZ="+_transform.rotation.eulerAngles.z);
					openCameraPlugIn.DidLoadedAssetBundleWithFileName(filename);
					break;
				}
			}
		}
		else
			print("Problem with load AssetBundle: " + filename);
	}
	
	void unloadAssetBundleUseFileName(string filename){
		for(int i=0;i<maxModuleCount;i++)
		{
			// Clears every slot created from this file, not just the first, and drops the download
			// from loadedBunlde.
			if(wwwPool[i]!=null){
				WWW tmpWWW = wwwPool[i];
				string filepath = "file://" + Application.persistentDataPath + "/"  + filename+".assetBundle";
				print("tmp.url="+tmpWWW.url);
				print("filepath="+filepath);
				if(tmpWWW.url.Equals(filepath)){
					// Unload(true) leaves the copies made from the bundle in the scene, so each is
					// destroyed here, and the download is dropped so a later load reads the file again.
					tmpWWW.assetBundle.Unload(true);
					loadedBunlde.Remove(tmpWWW);
					Destroy(transformPool[i].gameObject);
					wwwPool[i] = null;
					transformPool[i] = null;
					print("unloaded assetbundle:"+filepath);
				}
			}
		}
	}
	
	void unloadAssetBundleUseArrayIndex(string str_index){
		int index = int.Parse(str_index);
		int sameBundleCount = 0;
		WWW lastWWW = null;
		for(int i=0;i<maxModuleCount;i++)
		{
			// Counts slots whose download has the same url, this slot included, before clearing
			// it. The bundle stays loaded and listed, so a later load of that file reuses it.
			if(wwwPool[i]!=null&&wwwPool[i].url.Equals(wwwPool[index].url)){
				lastWWW = wwwPool[i];
				sameBundleCount++;
			}
		}
		Destroy(transformPool[index].gameObject);
		transformPool[index] = null;
		wwwPool[index] = null;
		if(sameBundleCount==1&&lastWWW!=null){
			print("unload last assetbunlde lastWWW :"+lastWWW);
		}
	}
	
	void changeBgUseWebImageUrl(string url){
		StartCoroutine(changeBgUseWebImageUrl_thread(url));
	}
	
	/// <summary>
	/// Any url the WWW class accepts can be used; the texture is applied without resetting color or
	/// calling the plug-in.
	/// </summary>
	private IEnumerator changeBgUseWebImageUrl_thread(string url){
		print("url"+url);
		WWW imageInContainer = new WWW(url);
		yield return imageInContainer;
		plane.renderer.material.mainTexture = imageInContainer.texture;
	}
	
	void debug(){
		if(Input.touchCount ==1){
			// Debug.DrawRay draws only in the editor's Scene view, showing the ray that touch
			// selection casts.
			Ray tmpRay = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
			Debug.DrawRay(tmpRay.origin,tmpRay.direction*1000,Color.yellow);
		}
	}
	
	float distanceWithTwoPoint(Vector2 oP1,Vector2 oP2){
		// Plain Euclidean distance between the two screen points.
		float distance = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x)+(oP1.y-oP2.y)*(oP1.y-oP2.y));
		return distance;
	}
	
	bool isEnlarge(Vector2 oP1,Vector2 oP2,Vector2 nP1,Vector2 nP2){
		float oLength = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x)+(oP1.y-oP2.y)*(oP1.y-oP2.y));
		float nLength = Mathf.Sqrt((nP1.x-nP2.x)*(nP1.x-nP2.x)+(nP1.y-nP2.y)*(nP1.y-nP2.y));
		// Sets fields used by Update as well as returning the direction; equal lengths count as
		// shrinking.
		scaleDistance = scaleRate*Mathf.Abs(oLength-nLength);
		currentScale = scaleRate*Mathf.Abs(scaleDistance);
		if(oLength<nLength){
			return true;
		}
		return false;
	}
	
	void screenshot(string str_filename){
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width,height, TextureFormat.RGB24, false);
		// Copies the whole screen from the current render target into an RGB texture without
		// mipmaps.
		tex.ReadPixels(new Rect(0,0,width,height), 0, 0);
		tex.Apply();
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		// Overwrites any file with the same name in the persistent data folder, then notifies
		// openCameraPlugIn.
		File.WriteAllBytes(Application.persistentDataPath+"/"+str_filename,bytes);
		print("Took screenshot:"+Application.persistentDataPath+"/"+str_filename);
		openCameraPlugIn.ScreenShotTooken();
	}
}
