using UnityEngine;

/// <summary>
/// The garage camera. It eases to a point zCor behind and height above the car on show
/// (VehicleDisplayRotation.currentUpperTransform) and looks at it. zCor starts at distance and is
/// moved by a vertical drag on the turntable, kept between nearLimit and farLimit.
/// </summary>
[System.Serializable]
public class SmoothFollowCopy : MonoBehaviour
{
    public static float zCor;

    public float distance = 8;
    public float height = 2;
    public float nearLimit = 4;
    public float farLimit = 12;
    public float damping = 3;

    public virtual void Start()
    {
        zCor = distance;
    }

    public virtual void Update()
    {
        zCor = Mathf.Clamp(zCor, nearLimit, farLimit);
        Transform target = VehicleDisplayRotation.currentUpperTransform;
        if (target == null)
        {
            return;
        }
        Vector3 wanted = new Vector3(target.position.x, target.position.y + height, target.position.z - zCor);
        transform.position = Vector3.Lerp(transform.position, wanted, Time.deltaTime * damping);
        transform.LookAt(target);
    }
}
