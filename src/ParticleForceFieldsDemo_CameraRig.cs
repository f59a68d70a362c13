/*
 * Turns the Horizontal and Vertical axes into a bounded orbit of the pivot. Each frame the input
 * accumulates into a clamped target angle, and the pivot's local rotation eases toward it. R
 * returns the target to the angles read in Start.
 */
using UnityEngine;

public class ParticleForceFieldsDemo_CameraRig : MonoBehaviour
{
    public Transform pivot;

    [Range(0, 90)]
    public float rotationLimit = 90; // перемещения по у не должно превышать заданный диапазон

    public float rotationSpeed = 2; // скорость перемещения по вводу

    public float rotationLerpSpeed = 4; // скорость перемещения по плавности

    Vector3 targetRotation;
    Vector3 startRotation;

    void Start()
    {
        startRotation = pivot.localEulerAngles;
        targetRotation = startRotation;
    }

    void Update()
    {
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");

        if (Input.GetKeyDown(KeyCode.R))
        {
            targetRotation = startRotation;
        }

        h *= rotationSpeed;
        v *= rotationSpeed;

        targetRotation.y += h;
        targetRotation.x += v;

        // Clamping works in signed degrees, so with a limit of 90, a start angle of 120 read from
        // the pivot is pulled to 90 on the first frame.
        targetRotation.x = Mathf.Clamp(targetRotation.x, -rotationLimit, rotationLimit);
        targetRotation.y = Mathf.Clamp(targetRotation.y, -rotationLimit, rotationLimit);


        Vector3 result_q = pivot.localEulerAngles;

        // LerpAngle takes the short way across 0/360; with speed 4 at 60 fps, each frame closes
        // about 7 percent of the remaining gap.
        result_q.x = Mathf.LerpAngle(result_q.x, targetRotation.x, Time.deltaTime * rotationLerpSpeed);
        result_q.y = Mathf.LerpAngle(result_q.y, targetRotation.y, Time.deltaTime * rotationLerpSpeed);

        pivot.localEulerAngles = result_q;
    }
}
