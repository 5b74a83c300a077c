/*
 * A component that registers itself in GlobalGravity's list while enabled and drops out when
 * disabled. It pulls any point strictly inside _radius toward its own position with strength 6.67
 * × _force divided by the squared distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GravityEffector : MonoBehaviour 
{
    private enum Form{Sphere, Box}
    private enum Type{toDown, toCenter}

    [SerializeField]
    private float _force = 9f;
    [SerializeField]
    private float _radius = 15f;

	void Start () {
		
	}
	
	void Update () {
		
	}

    void OnEnable()
    {
        GlobalGravity.Effectors.Add(this);
    }

    void OnDisable()
    {
        GlobalGravity.Effectors.Remove(this);    
    }

    public bool EffectOnPoint(Vector3 point, out Vector3 gravityEffect)
    {
        var direction = transform.position - point;
		var distance = direction.magnitude;
		if(distance < _radius)
            {
                // Example: force 9 at distance 3 gives 6.67 * 9 / 9 = 6.67, pointing from the
                // point toward the effector.
                var gravity = ((6.67f * _force) / (direction.magnitude * direction.magnitude));
                gravityEffect = direction.normalized * gravity;
                return true;
            }
        gravityEffect = Vector3.zero;
        return false;
    }
}
