using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    // Transform of the camera to shake
    public Transform camTransform;
    // Magnitude of the shake
    public float shakeAmount = 0.7f;
    // Desired duration of the shake effect
    public float shakeDuration = 0.3f;
    // How much the shake will decrease over time
    public float decreaseFactor = 1.0f;
    Vector3 originalPos;


    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        // The rest position is captured on enable. Moving the camera while the component is
        // enabled is undone by the reset in Update.
        originalPos = camTransform.localPosition;
    }

    public void Update()
    {
        // Setting shakeDuration from outside restarts the shake. It counts down in real time
        // scaled by decreaseFactor, e.g. 0.2 at factor 1 lasts 0.2 s.
        if(shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount; //Random.insideUnitSphere = funkad i ett sfärformat område med radien 1 och center (0,0,0) = et random värde i denna sfär

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }else
        {
            // Clamping to zero puts the camera back every frame once shaking ends.
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
