/*
 * Keeps one static list of gravity effectors shared by the whole program and adds each effector's
 * pull at a point onto Physics.gravity. Also turns a transform so its up axis points against a
 * gravity vector.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalGravity
{
    private static List<GravityEffector> _effectors = new List<GravityEffector>();
    public static List<GravityEffector> Effectors
    {
        get
        {
		    return _effectors;
        }
    }

    public static Vector3 GetGravity(Vector3 point)
    {
        var gravity = Physics.gravity;
        foreach(var effector in Effectors)
        {
            var effect = Vector3.zero;
            // An effector that reports no effect adds nothing, so an empty list returns
            // Physics.gravity unchanged.
            if(effector.EffectOnPoint(point, out effect))
            {
                gravity += effect;
            }
        }
        return gravity;
    }

    public static Transform AlignTransformByVector(Transform transform, Vector3 vector, float deltaRotationByVector)
    {
        var forward = transform.forward;
        // Setting up changes forward, so the old forward is saved first to restore the heading
        // afterwards.
        transform.up = -vector.normalized;

        var centralizeAngle = deltaRotationByVector;
        forward = transform.InverseTransformVector(forward);
        forward.y = 0f; 
        // Vector3.Angle is unsigned, so the side comes from x. Example: if the old forward lies 30
        // degrees to the right (x > 0) in the new frame and the delta is 10, the transform turns
        // 40 degrees about its local up.
        if(forward.x < 0f)
        {
            centralizeAngle -=  Vector3.Angle(forward,Vector3.forward);
        }
        else
        {
            centralizeAngle +=  Vector3.Angle(forward,Vector3.forward);
        }
        transform.Rotate(Vector3.up, centralizeAngle, Space.Self);
        return transform;
    }
}
