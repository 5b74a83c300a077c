// Stand-in for UnityEngine.UI.Extensions' ScrollSnap: pages over the children of its list container, current page kept.
namespace UnityEngine.UI.Extensions
{
	public class ScrollSnap : MonoBehaviour
	{
		public Transform listContainerTransform;
		public int ItemsVisibleAtOnce = 1;
		int page;

		Transform Container => listContainerTransform != null ? listContainerTransform : transform;
		public int ItemsCount => Container.childCount;
		public int Pages => (ItemsCount + Mathf.Max(1, ItemsVisibleAtOnce) - 1) / Mathf.Max(1, ItemsVisibleAtOnce);

		public int CurrentPage() { return Pages == 0 ? 0 : Mathf.Min(page, Pages - 1); }

		// Past the last page it wraps round to the first.
		public void NextScreen() { page = Pages == 0 ? 0 : (CurrentPage() + 1) % Pages; }
	}
}
