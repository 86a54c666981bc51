/*
 * Swaps the renderer's main texture on a fixed interval and scrolls its texture offset
 * horizontally over time.
 */
using UnityEngine;


public class Ofset : MonoBehaviour
{
    public Renderer rend;
    public Texture[] textures;
    public float scrollSpeed = 0.5f;
    public float changeInterval = 0.33f;

  
    
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        if (textures.Length == 0)
            return;

        int index = Mathf.FloorToInt(Time.time / changeInterval);

        // At 1.0 s with interval 0.33 and three textures, index 3 wraps to 0.
        index = index % textures.Length;

        rend.material.mainTexture = textures[index];

        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));



    }
}
