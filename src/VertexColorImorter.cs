using UnityEngine;

/// <summary>
/// Runs in the editor too; the serialized mask and mapping values are kept for the inspector.
/// </summary>
[ExecuteInEditMode]
public class VertexColorImorter : MonoBehaviour
{
	[SerializeField] 
	private Texture2D _maskColor;

	[SerializeField] 
	private Vector3 _mapOffset = Vector3.zero;
	[SerializeField] 
	private float _mapSize = 1f;
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
