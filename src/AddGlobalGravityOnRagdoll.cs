/*
 * AddGlobalGravityOnRagdoll runs once at start and adds AddGlobalGravityEffect to each rigidbody
 * on this object or its children that does not already have one. Each effect then turns off the
 * body's built-in gravity. On every later physics step it applies GlobalGravity's summed
 * acceleration at the body's own position.
 */
using UnityEngine;

public class AddGlobalGravityEffect : MonoBehaviour
{
	private Rigidbody _rigidbody;

	void Start ()
	{
	}
	
	void FixedUpdate ()
	{
	    if(_rigidbody == null)
        {
            if(GetComponent<Rigidbody>())
            {
                _rigidbody = GetComponent<Rigidbody>();
                _rigidbody.useGravity = false;
            }
            // The step that finds the rigidbody only caches it and disables gravity, so force
            // starts on the following step; without a rigidbody the search repeats every step.
            return;
        }
            
        _rigidbody.AddForce(GlobalGravity.GetGravity(transform.position), ForceMode.Acceleration);
	}
}
public class AddGlobalGravityOnRagdoll : MonoBehaviour {

	void Start () {
		var rigidbodys = GetComponentsInChildren<Rigidbody>();
		foreach(var rigidbody in rigidbodys)
		{
			if(rigidbody.gameObject.GetComponent<AddGlobalGravityEffect>() == null)
			{
				rigidbody.gameObject.AddComponent<AddGlobalGravityEffect>();
			}
		}
	}
}
