/*
 * Scrolls this object's main texture vertically, with the offset driven by elapsed game time.
 */
using UnityEngine;

public class Waterfall_UV : MonoBehaviour
{
		Renderer WF_renderer; 
		public float 			WF_speed = 0.75f;
		
	void Start() {
	WF_renderer = GetComponent<Renderer>();
    }
    
    void Update()
     {
      
      // The offset comes from total elapsed time, not per-frame steps: speed 0.75 at 4 seconds
      // gives 3.
      float offset = Time.time * WF_speed;
       WF_renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, offset));
    }
}
