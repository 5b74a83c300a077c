/*
 * Keeps one persistent instance that periodically reads CloudSaver.Instance.IsConnectedToPlayfab,
 * whose getter starts a reconnect when disconnected, with the gap between reads doubling each
 * time.
 */
using UnityEngine;

public class CloudSaverTimeOutConnector : MonoBehaviour
{
    static CloudSaverTimeOutConnector instance;

    private float nextConnectTime;

    [SerializeField]
    private float baseTimeConnectionFrequency = 5;

    private float connectionTimeMultiplier = 1;

    // Use this for initialization
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Removes only the duplicate component, not its GameObject.
            Destroy(this);
        }        
    }

    void Start()
    {
        nextConnectTime = Time.unscaledTime + baseTimeConnectionFrequency;
    }

    void Update()
    {
        if(Time.unscaledTime > nextConnectTime)
        {
            //Try to reconnect
            nextConnectTime = Time.unscaledTime + (baseTimeConnectionFrequency * connectionTimeMultiplier);
            // With the default base of 5 the gaps between reads run 5, 5, 10, 20, 40 seconds, and
            // this class never resets the multiplier.
            connectionTimeMultiplier *= 2;
            bool connected = CloudSaver.Instance.IsConnectedToPlayfab;
        }   
    }
}
