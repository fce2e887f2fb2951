/*
 * Relays a click through SendMessage by calling m_functionName with m_value on m_target, or on its
 * own object when no target is set; a missing receiver is ignored.
 */
using UnityEngine;

public class cButton : MonoBehaviour
{
    public GameObject m_target;
    public string m_functionName = string.Empty;
    public string m_value = string.Empty;

    void OnClick()
    {
        if (m_target)
        {
            m_target.SendMessage(m_functionName, m_value, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage(m_functionName, m_value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
