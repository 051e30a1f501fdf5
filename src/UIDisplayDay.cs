using UnityEngine;
using System.Collections;

/// <summary>
/// Shows "Day N". The label follows the camera with parallax and fades in 1.3 s after Set is
/// called.
/// </summary>
public class UIDisplayDay : ObjectBase {

    public TextMesh textMesh;

    public Vector3 basePos;

    public float speed = 0.5f;
    public float alphaSpeed = 1;

    private float m_deltaTimeForAlpha = 0.0f;
    private bool isFadingIn = false;
    public Color baseColor;

    private void Update()
    {
        _UpdateMovement();
        _UpdateAlphaAnimation();
    }

    private void _UpdateMovement()
    {
        if(CameraManager.Instance == null)
        {
            return ;
        }
        Vector3 camPos = CameraManager.Instance.mainCam.cachedTransform.position;
        // Only y moves with the camera. A speed of 0.5 moves the label half as far as the camera.
        textMesh.transform.localPosition = basePos + new Vector3(0, camPos.y * speed, 0);
    }

    private void _UpdateAlphaAnimation()
    {
        if(!isFadingIn)
        {
            return ;
        }
        // Alpha rises by alphaSpeed per second. With alphaSpeed 1 it takes about 1 s, then ends at
        // exactly 1.
        textMesh.color = new Color(baseColor.r, baseColor.g, baseColor.b, m_deltaTimeForAlpha);
        if(m_deltaTimeForAlpha >= 1.0f)
        {
            isFadingIn = false;
            m_deltaTimeForAlpha = 0;
            textMesh.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1.0f);
        }
        else
        {
            m_deltaTimeForAlpha += Time.deltaTime * alphaSpeed;
        }
    }

    public void Set(int day)
    {
        textMesh.text = "Day " + day;
        m_deltaTimeForAlpha = 0;
        textMesh.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0);
        // Started by name, so StopCoroutine("AlphaOn") can cancel it. Calling Set again while one
        // is pending starts a second one.
        StartCoroutine("AlphaOn");
    }

    IEnumerator AlphaOn()
    {
        yield return new WaitForSeconds(1.3f);
        isFadingIn = true;
    }
}
