/*
 * After a one-second pause, sways its camera slowly: yaw swings 20 degrees either side of 165, and
 * pitch swings 3 degrees at double frequency, as m_sinParam advances 0.05 per second.
 */
using UnityEngine;

public class cCameraMainMenu : MonoBehaviour
{
    private Camera m_cam;
    private float m_sinParam;
    private float m_wait;
    
    void Start()
    {
        m_cam = GetComponent<Camera>();
        m_sinParam = 0;
        m_wait = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_wait > 0)
        {
            m_wait -= Time.deltaTime;
            return;
        }

        m_cam.transform.eulerAngles = new Vector3(3 * Mathf.Sin(-2*m_sinParam), 165 + 20 * Mathf.Sin(m_sinParam), 0);
        m_sinParam += Time.deltaTime * 0.05f;
    }
}
