/*
 * Emits beach wave particles. Each frame, Spawn tries up to 20 random spawn points and emits one
 * particle at the first whose center projects inside the main camera's screen rectangle. The
 * particle's rotation, position and velocity come from that point, and its size and speed come
 * from the serialized settings.
 */
using UnityEngine;

public class WaveBeachGenefator : MonoBehaviour
{
	[System.Serializable]
	public struct SpawnPoint
	{
		[SerializeField] public Vector3 Center ;
		[SerializeField] public Vector3 Direction;
		[SerializeField] public float Angle;

		public SpawnPoint(Vector3 center, Vector3 dir, float angle)
		{
			Center = center;
			Direction = dir;
			Angle = angle;
		}
	}
	
	[SerializeField] 
	private ParticleSystem _particles;
	[SerializeField] 
	private SpawnPoint[] _spawnPoints = new SpawnPoint[0];
	[SerializeField] 
	private float speed = 0.1f;
	[SerializeField] 
	private float sizeWave = 0.3f;
	private ParticleSystem.EmitParams emitParams  = new ParticleSystem.EmitParams();
	// Start is called before the first frame update
	void Start()
	{
		emitParams.startSize = sizeWave;
	}

	// Update is called once per frame
	void Update()
	{
		Spawn();
	}

	void Spawn()
	{
		if (_spawnPoints.Length == 0) return;
		for (int i = 0; i < 20; ++i)
		{

			var point = _spawnPoints[Random.Range(0, _spawnPoints.Length)];
			var toRoulette = Camera.main.WorldToScreenPoint(point.Center);
			// If all 20 tries land off-screen, nothing is emitted this frame.
			if (toRoulette.x < 0 || toRoulette.x > Screen.width || toRoulette.y < 0 || toRoulette.y > Screen.height)
			{
				continue;
			}
			emitParams.rotation = point.Angle-90;
			emitParams.position = point.Center;
			emitParams.velocity = point.Direction * speed;
			emitParams.startSize = sizeWave;
			_particles.Emit(emitParams, 1);
			break;
		}
			
	}
}
