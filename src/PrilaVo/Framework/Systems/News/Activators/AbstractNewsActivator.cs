/*
 * Abstract base for news activators; it only holds the serialized id of the news profile that
 * subclasses act on.
 */
using UnityEngine;

namespace PrilaVo.Framework.Systems.News.Activators
{
    public abstract class AbstractNewsActivator : MonoBehaviour
    {
        [SerializeField]
        protected int newsProfileId;
    }
}
