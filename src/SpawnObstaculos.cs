/*
 * Moves one obstacle leftward at a speed that rises over time. On entering a trigger tagged Spawn,
 * it sets a flag; FixedUpdate then starts a coroutine, and after a short wait the body jumps to a
 * random point ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnObstaculos : MonoBehaviour
{
    private Rigidbody2D RiggidObjetos;
    private float axis;
    public float velocidadeObjetos = 1;
    private float tempo;
    private float segundo;
    private float minuto;
    private bool tocouObj;
    private bool objetosEmMovimento;
    private Vector3 posicaoObj;
    void Start()
    {
        RiggidObjetos = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        axis = velocidadeObjetos * Time.deltaTime;
        objetosEmMovimento = Mathf.Abs(axis) > 0;
        tempo += Time.deltaTime * (Time.time / 2);
        if (tempo >= 120)
        {
            tempo = 0;
            segundo++;
            if (segundo >= 30)
            {
                velocidadeObjetos++;
                segundo = 0;
            }
        }
        else
        {
            tempo++;
        }
        if(objetosEmMovimento == true)
        {
            MoveObjetos();
        }
    }
    private void FixedUpdate()
    {
        if (tocouObj == true)
        {
            // The name string must match the coroutine method, and clearing the flag means one
            // trigger starts it once.
            StartCoroutine("ReposicionaObjetos");
            tocouObj = false;
        }
    }
    public void MoveObjetos()
    {
        RiggidObjetos.velocity = new Vector2(-velocidadeObjetos, RiggidObjetos.velocity.y);
    }

    private void OnTriggerEnter2D(Collider2D collObj)
    {
        if (collObj.gameObject.tag == "Spawn")
        {
            tocouObj = true;
        }
    }
    IEnumerator ReposicionaObjetos()
    {
        float x = Random.Range(1599f, 2400f);
        posicaoObj = new Vector3(x, -63, -1);
        // The body keeps its velocity during the 0.3 s wait, so it still travels before the jump
        // to an x between 1599 and 2400.
        yield return new WaitForSeconds(0.3f);
        RiggidObjetos.MovePosition(posicaoObj);
    }
}
