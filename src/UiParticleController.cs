/*
 * Moves this object to a local position, then plays its particle system there.
 */
using UnityEngine;

public class UiParticleController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem particleSystem;

    public void Emit(Vector3 pos)
    {
        transform.localPosition = pos;
        particleSystem.Play();
    }
}
