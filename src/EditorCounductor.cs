/*
 * Fits the main camera to a fixed pixel screen size and outlines that area, and the GUI camera's,
 * as editor gizmos.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorCounductor : MonoBehaviour
{

    public Camera guiCamera;

    public List<Sprite> passiveIcons;
    public List<Sprite> safeIcons;
    public List<Sprite> billIcons;

    public int screenWidth = 480;
    public int screenHeight = 800;

    static EditorCounductor _instance;
    public static EditorCounductor instance
    {
        get
        {
            if (_instance == null)
            {
                // Looked up in the scene on first access and then cached.
                _instance = FindObjectOfType<EditorCounductor>();
            }
            return _instance;
        }
    }

    public void SetUpCamera()
    {
        Camera camera = Camera.main;
        camera.orthographic = true;
        // Orthographic size is half the view height at 100 pixels per unit: 800 gives 4.
        camera.orthographicSize = screenHeight / 200f;
        camera.transform.position = new Vector3(0, 0, -10);
        // From z -10, a far plane of 21 reaches z 11, covering the 20-deep gizmo box centered at z
        // 0.
        camera.farClipPlane = 20 + 1;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(screenWidth / 100f, screenHeight / 100f, 20));
        if (guiCamera)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(guiCamera.transform.position, new Vector3(screenWidth / 100f, screenHeight / 100f, 10));
        }
    }
}
