/*
 * Makes this camera follow the main camera and render one layer. At Start the object's layer is
 * removed from the main camera's culling mask, and the camera is parented at zero offset with
 * matching clip planes and field of view, which Update re-copies each frame. At the next scene
 * unload the layer is added back and the camera destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class CameraTransparentController : MonoBehaviour
{
	private Camera _camera;
	
	private void Start()
	{
		_camera = GetComponent<Camera>();

		Init();
	}

	private void Init()
	{
		// 2 to the power of the layer is that layer's mask bit; for example, layer 8 gives 256.
		Camera.main.cullingMask -= (int)Mathf.Pow(2, gameObject.layer);
		
		_camera.farClipPlane = Camera.main.farClipPlane;
		_camera.nearClipPlane = Camera.main.nearClipPlane;
		_camera.fieldOfView = Camera.main.fieldOfView;
		
		SceneManager.sceneUnloaded += OnSceneUnloaded;

		transform.parent = Camera.main.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = new Quaternion();
	}

	private void OnSceneUnloaded(Scene scene)
	{
		SceneManager.sceneUnloaded -= OnSceneUnloaded;
		
		// Without a main camera the mask can't be restored, so the object is not destroyed here.
		if (Camera.main == null)
		{
			return;
		}
		
		Camera.main.cullingMask += (int)Mathf.Pow(2, gameObject.layer);
		
		Destroy(gameObject);
	}

	private void Update()
	{
		_camera.farClipPlane = Camera.main.farClipPlane;
		_camera.nearClipPlane = Camera.main.nearClipPlane;
		_camera.fieldOfView = Camera.main.fieldOfView;
	}
}
