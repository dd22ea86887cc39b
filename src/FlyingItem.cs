/*
 * Flies the object right along x while it bobs on a sine wave, with a looping fly clip at five
 * times speed. Its speed eases from the randomized start value toward 1 over about 2.9 seconds, as
 * t gains 0.35 per second.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class FlyingItem : MonoBehaviour 
{
    private Transform target;
    private Vector3 basePosition;
    public float speed;
    public float amplitude;
    public float omega; 
    private AnimationState fly;
    private float currentSpeed;
    private float t;
    // Use this for initialization
    void Start () 
    {
        // Random offsets give each instance its own pace: speed gains up to 1, amplitude up to
        // 0.2, and omega 0.2 to 1.5.
        float speedDelta = Random.Range(0, 1.0f);
        float ampDelta = Random.Range(0, 0.2f);
        float omegaDelta = Random.Range(0.2f, 1.5f);

        speed += speedDelta;
        amplitude += ampDelta;
        omega += omegaDelta;

        fly = animation["fly"];
        fly.wrapMode = WrapMode.Loop;
        fly.speed = 5.0f;
        SetBasePosition(transform.position);
    }
    public void SetBasePosition(Vector3 pos)
    {
        basePosition = pos;
        animation.CrossFade("fly");
    }
    void Update()
    {
        if (t < 1)
        {
            t += 0.35f * Time.deltaTime;
        }

        currentSpeed = Mathf.Lerp(speed,1.0f,t);
        basePosition += Vector3.right * currentSpeed * Time.deltaTime; 
        // The sine is added to a separate base position so it never accumulates; with amplitude
        // 0.3, the height swings 0.3 either side.
        transform.position = basePosition + Vector3.up * amplitude * Mathf.Sin(omega * Time.time);
    }
}
