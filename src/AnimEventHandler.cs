/*
 * A MonoBehaviour whose Start, Update and SendEvent methods all have empty bodies.
 */
using UnityEngine;


public class AnimEventHandler : MonoBehaviour
{
	void Start()
	{

	}
	void Update()
	{

	}
	void SendEvent()
	{
	}
}
