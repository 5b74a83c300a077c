using UnityEngine;

/// <summary>
/// Runs in the editor too; the serialized limits are kept for the inspector.
/// </summary>
[ExecuteInEditMode]
public class VertecColorGenerator : MonoBehaviour
{
	[SerializeField] private float _rLimit = 0.33f;
	[SerializeField] private float _gLimit = 0.66f;
	[SerializeField] private float _bLimit = 1;
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
