using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the main camera of each scene and follows the player at offset. The camera of the
/// loaded scene is the single one.
/// </summary>
[System.Serializable]
public class CameraController : MonoBehaviour
{
    [System.NonSerialized]
    public static CameraController single;

    /// <summary>
    /// What the camera follows; when none is set, the player (the object tagged "Player").
    /// </summary>
    public Transform target;
    public bool followTarget = true;
    /// <summary>
    /// Position of the camera from the target; ZoomView moves it and back to defaultOffset.
    /// </summary>
    public Vector3 offset = new Vector3(0, 8, -8);
    public Vector3 defaultOffset;

    private Camera cam;
    private float defaultFieldOfView;
    private Quaternion defaultRotation;

    void Awake()
    {
        single = this;
        cam = GetComponent<Camera>();
        if (cam)
        {
            defaultFieldOfView = cam.fieldOfView;
        }
        defaultRotation = transform.rotation;
        // With no default offset set, the offset given is the default.
        if (defaultOffset == Vector3.zero)
        {
            defaultOffset = offset;
        }
    }

    /// <summary>
    /// Also called to give the camera back to the player after it was moved elsewhere.
    /// </summary>
    public void Start()
    {
        FindTarget();
        followTarget = true;
        offset = defaultOffset;
        transform.rotation = defaultRotation;
        SetShadowsFromSettings();
        LateUpdate();
    }

    void LateUpdate()
    {
        FindTarget();
        if (followTarget && target)
        {
            transform.position = target.position + offset;
        }
    }

    /// <summary>
    /// The kept player is preferred, since a new scene brings a copy that is destroyed.
    /// </summary>
    void FindTarget()
    {
        if (target)
        {
            return;
        }
        if (PlayerController.single)
        {
            target = PlayerController.single.transform;
        }
        else if (GameObject.FindWithTag(Tags.player))
        {
            target = GameObject.FindWithTag(Tags.player).transform;
        }
    }

    public static GameObject GetGameObject()
    {
        return single.gameObject;
    }

    /// <summary>
    /// The shadows setting switches the shadows of every light on or off.
    /// </summary>
    public static void SetShadowsFromSettings()
    {
        foreach (Light light in FindObjectsOfType<Light>())
        {
            light.shadows = MainMenu.fakeShadows ? LightShadows.Soft : LightShadows.None;
        }
    }

    /// <summary>
    /// Puts the camera where the given transform is; the caller stops the following first.
    /// </summary>
    public void CopyTransformOf(Transform other)
    {
        transform.position = other.position;
        transform.rotation = other.rotation;
    }

    /// <summary>
    /// Changes the field of view to fieldOfView in the given seconds.
    /// </summary>
    public IEnumerator CameraZoom(float fieldOfView, float seconds)
    {
        float speed = Mathf.Abs(fieldOfView - cam.fieldOfView) / Mathf.Max(seconds, 0.01f);
        while (cam.fieldOfView != fieldOfView)
        {
            cam.fieldOfView = Mathf.MoveTowards(cam.fieldOfView, fieldOfView, speed * Time.deltaTime);
            yield return null;
        }
    }

    public IEnumerator ResetCameraZoom()
    {
        yield return StartCoroutine(CameraZoom(defaultFieldOfView, 1));
    }
}
