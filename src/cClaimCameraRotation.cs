/*
 * Each frame, after the Update calls, logs the object's yaw and clamps it to the range 105 to 255
 * degrees.
 */
using UnityEngine;

public class cClaimCameraRotation : MonoBehaviour
{
    void Start()
    {

    }

    void LateUpdate()
    {
        Debug.Log(transform.eulerAngles.y);
        Vector3 euler = transform.eulerAngles;
        if (euler.y < 105)
        {
            euler.y = 105;
        }
        else if (euler.y > 255)
        {
            euler.y = 255;
        }
        transform.eulerAngles = euler;
    }
}
