/*
 * Wraps a SpawnModel, created together with the profile, that carries the wave list.
 */
namespace PeldaTia.Features.Spawning.Data
{
    public class SpawnProfile
    {
        public SpawnModel Model=new SpawnModel();

        public void NextWave(int currentWaveIndex, WaveProfileBase currentWave, int enemiesRemainingToSpawn,
            int enemiesRemainingAlive)
        {
        }
    }
}
