/*
 * Shakes the camera it is on: Shake(amount, time) moves it about its place by up to amount in
 * each direction, fading out over time seconds, or by decay a second when a decay is given; then
 * the camera is back where it was. While shakeEnabled is off (the camera rides in the plane)
 * nothing shakes. A weaker shake does not cut a stronger one short.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public bool shakeEnabled = true;

	private bool isShaking = false;
	private Vector3 restPosition;
	private float shakeAmount;
	private float shakeTime;
	private float shakeDecay;

	public void Shake(float amount, float time)
	{
		Shake(amount, time, amount / time);
	}

	public void Shake(float amount, float time, float decay)
	{
		if(!shakeEnabled || time <= 0f)
			return;

		if(!isShaking)
		{
			restPosition = transform.localPosition;
			isShaking = true;
		}
		else if(amount < shakeAmount)
		{
			return;
		}

		shakeAmount = amount;
		shakeTime = time;
		shakeDecay = decay;
	}

	void Update()
	{
		if(!isShaking)
			return;

		shakeTime -= Time.deltaTime;
		shakeAmount -= shakeDecay * Time.deltaTime;
		if(shakeAmount < 0f)
			shakeAmount = 0f;

		if(!shakeEnabled || shakeTime <= 0f)
		{
			transform.localPosition = restPosition;
			isShaking = false;
			return;
		}

		transform.localPosition = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
	}
}
