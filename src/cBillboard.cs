/*
 * Keeps its object facing the main camera's yaw, floats it upward at 10 units per second and
 * destroys it once its one-second lifetime runs out.
 */
using UnityEngine;

public class cBillboard : MonoBehaviour
{
    private Camera m_cam;
    private float m_lifeTime = 1;

	// Use this for initialization
	void Start () 
    {
        m_cam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Zeroing pitch and roll keeps the object upright while it copies only the camera's yaw.
        Vector3 euler = m_cam.transform.rotation.eulerAngles;
        euler.x = 0;
        euler.z = 0;
        transform.rotation = Quaternion.Euler(euler);

        float speed = 10;
        transform.position += Vector3.up * speed * Time.deltaTime;

        m_lifeTime -= Time.deltaTime;
        if (m_lifeTime <= 0)
        {
            Destroy(transform.gameObject);
        }
	}
}
