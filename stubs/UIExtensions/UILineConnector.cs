// Stand-in for UnityEngine.UI.Extensions' UILineConnector: holds the rect transforms its line joins.
namespace UnityEngine.UI.Extensions
{
	public class UILineConnector : MonoBehaviour
	{
		public RectTransform[] transforms;
	}
}
