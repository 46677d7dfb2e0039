using Cinemachine;
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public CinemachineVirtualCamera myCinemachine;
    public float cameraSize = 12f;
    public float changeTime = 1f;
    public Transform focusPoint;
    float currentTime;
    float oldSize;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            myCinemachine.m_Follow = focusPoint;
            // Captured on entry so the zoom starts from whatever size the camera has now, even
            // mid-transition.
            oldSize = myCinemachine.m_Lens.OrthographicSize;
            currentTime = changeTime;
        }
    }

    private void FixedUpdate()
    {
        if (currentTime > 0f)
        {
            // currentTime counts down from changeTime, so the ratio runs 1 to 0 and the size eases
            // from oldSize to cameraSize.
            float newSize = Mathf.Lerp(cameraSize, oldSize, currentTime / changeTime);
            myCinemachine.m_Lens.OrthographicSize = newSize;
            currentTime -= Time.deltaTime;
        }
    }
}
