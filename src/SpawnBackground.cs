/*
 * Scrolls the background texture with elapsed time, raising its speed by one after a fixed number
 * of frames.
 */
using UnityEngine;

public class SpawnBackground : MonoBehaviour
{
    public float velocidadeFundo = 1;
    public Renderer rendBack;
    private float tempo;
    private float segundo;
    private float minuto;
    private float cont;

    void Start()
    {
        rendBack = GetComponent<Renderer>();
    }
    void Update()
    {
        // tempo counts frames, not seconds: 121 Update calls raise segundo, and 30 of those (3630
        // calls) add one to velocidadeFundo.
        if (tempo >= 120)
        {
            tempo = 0;
            segundo++;
            if (segundo >= 30)
            {
                velocidadeFundo++;
                segundo = 0;
            }
        }
        else
        {
            tempo++;
        }

        float offset = Time.time * -velocidadeFundo;
        rendBack.material.SetTextureOffset("_MainTex", new Vector2(offset / 15, 0));
    }
}
