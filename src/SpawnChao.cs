/*
 * Scrolls the floor texture like the background, but its speed step depends on frames and elapsed
 * time together.
 */
using UnityEngine;

public class SpawnChao : MonoBehaviour
{
    public float scrollSpeedv = 1;
    public Renderer rendv;
    private float tempo;
    private float segundo;
    private float minuto;

    void Start()
    {
        rendv = GetComponent<Renderer>();
    }

    void Update()
    {
        // This grows with Time.time, so speed steps come faster later: at Time.time 10, a 0.02 s
        // frame adds 0.1, plus the 1 added below.
        tempo += Time.deltaTime * (Time.time / 2);
        if (tempo >= 120)
        {
            tempo = 0;
            segundo++;
            if (segundo >= 30)
            {
                scrollSpeedv++;
                segundo = 0;
            }
        }
        else
        {
            tempo++;
        }

        float offsetv = Time.time * -scrollSpeedv;
        rendv.material.SetTextureOffset("_MainTex", new Vector2(offsetv / 11.5f, 0));
    }
}
