/*
 * Keeps a UI element pinned over a 3D point on the level map and scrolls the map camera along z
 * with drags. SetUI must run first: it finds the camera two parents up, may move it to the stored
 * level, and sets levelUI, without which Update does nothing. Each frame, Update handles input,
 * projects the point into NGUI space and scales the UI by distance. The camera sits in a static
 * field, so every instance and the static helpers move the same camera. Its z runs from -370 at
 * the start to -100, where a drag advances the scene, with a bounce back to -150 and inertia after
 * release.
 */
using UnityEngine;

public class LevelPoint : MonoBehaviour {
	
	public Transform levelUI;
	
	private Camera camera;
	private Transform point;
	public static GameObject mainCamera;
	
	private const float Fomat = 180f;
	
	private int m_nCurrentLock = 0;
	
	private Vector3 m_TouchStartPos = new Vector3(0, 0, 0);
	
	private bool bMoveBounce = false;
	
	private Vector3 m_TouchPosTime1;
	
	private Vector3 m_TouchPosTime2;
	
	private Vector3 cameraPos = new Vector3(0, 0, 0);
	
	private float scale = 1.0f;
	
	private float fSpeed;
	
	private bool bContinueMove = false;
	
	private bool bTouchMove = false;
	
	private bool bTouchMouse = false;
	
	private float fDistance = 8f;
	
	
	private void Init()
	{
		mainCamera = transform.parent.parent.Find("Main Camera").gameObject;
		camera = mainCamera.transform.GetComponent<Camera>();
		
		point = transform;
		
		if(TutorialManager.Instance.CheckTutorialFinish && !GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene()-1])
		{
			if(m_nCurrentLock == 0)
			{
				// A lock of 0 falls back to the current scene level minus one; each lock step
				// moves the camera 23 units, so lock 4 places it at z -278.
				m_nCurrentLock = TeamManager.CurrentSceneLevel - 1;
			}
			mainCamera.transform.localPosition = new Vector3(mainCamera.transform.position.x, 175, -370 + 23 * m_nCurrentLock);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(levelUI == null) 
		{
			return;
		}
		
		TouchMoveScene();
		
		levelUI.position = CommonFuns.WorldToNguiPos(camera, point.position);
		
		// Scale is 180 divided by the point's distance from the camera, so a point 360 units away
		// shows at half size.
		scale = Fomat / Vector3.Distance(point.position, mainCamera.transform.position);
		if(!GameDataManager.isFirstEnterMap[UISystem.Instance.selectLevelUIMgr.getScene()-1])
		{
			levelUI.localScale = Vector3.one * scale;
		}
		
	}
	
	private void TouchMoveScene()
	{
		if(bTouchMove)
		{
			return;
		}
		
		if (Input.GetMouseButtonDown( 0 )) 
		{
			m_TouchStartPos = Input.mousePosition;
			
			cameraPos = mainCamera.transform.position;
			
			bMoveBounce = false;
			
			bContinueMove = false;
			
			m_TouchPosTime1 = Input.mousePosition;
			m_TouchPosTime2 = Input.mousePosition;
		}
		
		if (Input.GetMouseButton (0) && !UISystem.Instance.selectLevelUIMgr.GetChangeScene()) 
		{
			m_TouchPosTime2 = Input.mousePosition;
			
			// These exact comparisons rely on the clamps below writing exactly -370 and -100.
			if(mainCamera.transform.position.z == -370)
			{
				if(Input.mousePosition.y >= m_TouchStartPos.y)
				{
					mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, -370);
				}
				else
				{
					// Measured from the press point: dragging down by 60 pixels raises z by 10,
					// while at -370 an upward drag holds the camera at the start.
					mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, cameraPos.z - (Input.mousePosition.y - m_TouchStartPos.y)/6);
				}
			}
			else if(mainCamera.transform.position.z == -100)
			{
				UISystem.Instance.selectLevelUIMgr.SetScene(UISystem.Instance.selectLevelUIMgr.getScene() + 1);
			}
			else
			{
				mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, cameraPos.z - (Input.mousePosition.y - m_TouchStartPos.y)/6);
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			UISystem.Instance.selectLevelUIMgr.SetChangeScene(false);
			if(mainCamera.transform.position.z > -150)
			{
				bMoveBounce = true;
			}
			
			m_TouchPosTime1 = Input.mousePosition;
			if(System.Math.Abs(m_TouchPosTime2.y - m_TouchPosTime1.y) > 10)
			{
				bContinueMove = true;
				// Speed is the pixel gap between the last held frame and the release frame; a gap
				// of 10 or less gives no inertia.
				fSpeed = System.Math.Abs(m_TouchPosTime2.y - m_TouchPosTime1.y);
			}
		}
		
		MoveBounce();
		ContinueMove();
		
		// Below -370 the camera snaps back to -370; above -100 it snaps to -100 unless a bounce is
		// running.
		if(mainCamera.transform.position.z < -370)
		{
			mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, -370);
		}
		else if(mainCamera.transform.position.z > -100 && bMoveBounce == false)
		{
			mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, -100);
		}
	}
	
	private void ContinueMove()
	{
		if(bContinueMove)
		{
			if(bTouchMouse)
			{
				fSpeed = 0;
				bTouchMouse = false;
			}
			
			// Capped at 10 and lowered by 0.1 per frame, so a glide lasts at most about 100 frames
			// and moves z only while it stays between -370 and -120.
			if(fSpeed >= 10)
			{
				fSpeed = 10;
			}
			fSpeed -= 0.1f;
			
			// A release below the last held position keeps raising z, continuing a downward drag.
			if(m_TouchPosTime1.y < m_TouchPosTime2.y)
			{
				cameraPos.z = mainCamera.transform.position.z + fSpeed * Time.deltaTime;
			}
			else
			{
				cameraPos.z = mainCamera.transform.position.z - fSpeed * Time.deltaTime;
			}
			
			if(mainCamera.transform.position.z <= -120 && mainCamera.transform.position.z >= -370)
			{
				mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, cameraPos.z);
				if(fSpeed <= 0)
				{
					bContinueMove= false;
					
					m_TouchPosTime2.y = 0;
					m_TouchPosTime1.y = 0;
					if(mainCamera.transform.position.z > -150)
					{
						bMoveBounce = true;
					}
				}
			}
			else
			{
				bContinueMove= false;
				
				m_TouchPosTime2.y = 0;
				m_TouchPosTime1.y = 0;
				if(mainCamera.transform.position.z > -150)
				{
					bMoveBounce = true;
				}
			}
		}
	}
	
	private void MoveBounce()
	{
		if(bMoveBounce)
		{
			// Above -150 the camera drifts back at 8 units per second until it passes -150, then
			// snaps to -150.
			if(mainCamera.transform.position.z > -150)
			{
				mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, mainCamera.transform.position.z - fDistance * Time.deltaTime);
			}
			else
			{
				mainCamera.transform.localPosition = new Vector3(cameraPos.x, 175, -150);
				bMoveBounce =  false;
			}
		}
	}
	
	public void SetUI(Transform ui, int iLock)
	{
		m_nCurrentLock = iLock;
		Init();
		levelUI = ui;	
		
		levelUI.position = CommonFuns.WorldToNguiPos(camera, point.position);
	}
	
	public void SetTouchMove(bool touchMove)
	{
		bTouchMove = touchMove;
	}
	
	public void SetTouchMouse(bool bTouch)
	{
		// A true flag makes the next inertia step zero the speed, which stops any glide.
		bTouchMouse = bTouch;
	}
	
	public static bool IsOriginalPosForCamera()
	{
		bool result = true;
		
		// True only while the camera sits at its start position, z -370.
		if(mainCamera.transform.localPosition.z != -370)
		{
			return false;
		}
		
		return result;
	}
	
	public static void ResetCameraPos()
	{
		mainCamera.transform.localPosition = new Vector3(mainCamera.transform.position.x, 175, -370);
	}
}
