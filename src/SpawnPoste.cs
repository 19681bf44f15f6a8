/*
 * Drives one lamp post leftward with the same rising speed ramp as the obstacles and switches its
 * animator between lit and dimmed states. A player touch is counted and dims the lamp on the next
 * Update. A trigger tagged Spawn relights the lamp and, through FixedUpdate and a coroutine, moves
 * the post to a random point ahead after a short wait. Player reads ToqueLampada to tell the four
 * posts apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoste : MonoBehaviour
{
    public float velocidadePoste = 1;
    private Animator Animme;
    private Rigidbody2D RiggidPoste;
    public LayerMask luzLayer;
    public bool toqueiNaLampada;
    private bool playerApagou;
    private bool acendeu;
    private float axis;
    private bool posteEmMovimento;
    public int lampadasTocadas;
    private Player jogo;
    private Vector3 posicao;
    private bool tocou;
    private bool criou;
    private float tempo;
    private float segundo;
    private float minuto;
    /// <summary>
    /// This is set per post in the inspector; Player counts a lamp the same way whatever the value.
    /// </summary>
    public PostesLuz ToqueLampada;
    public enum PostesLuz
    {
        Poste1 = 0,
        Poste2 = 1,
        Poste3 = 2,
        Poste4 = 3
    }
    void Start()
    {
        Animme = GetComponent<Animator>();
        RiggidPoste = GetComponent<Rigidbody2D>();
    }
    void Update()
    {
        axis = velocidadePoste * Time.deltaTime;
        posteEmMovimento = Mathf.Abs(axis) > 0;
        tempo += Time.deltaTime * (Time.time/2);
        if (tempo >= 120)
        {
            tempo = 0;
            segundo++;
            if (segundo >= 30)
            {
                velocidadePoste++;
                segundo = 0;
            }
        }
        else
        {
            tempo++;
        }
        // This consumes the flag set by OnTriggerEnter2D, so a touch dims the lamp in the next
        // frame; the call below reapplies the same states.
        if (toqueiNaLampada == true)
        {
            acendeu = false;
            playerApagou = true;
            toqueiNaLampada = false;
            AnimationState();
        }
        if (posteEmMovimento == true)
        {
            VelocidadePostev();
        }
        AnimationState();
    }
    private void FixedUpdate()
    {
        if (tocou == true)
        {
            StartCoroutine("criarPoste");
            tocou = false;
        }
    }
    public void VelocidadePostev()
    {
        RiggidPoste.velocity = new Vector2(-velocidadePoste, RiggidPoste.velocity.y);
    }
    public void AnimationState()
    {
        Animme.SetBool("Apagado", playerApagou);
        Animme.SetBool("Aceso", acendeu);
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            lampadasTocadas++;
            toqueiNaLampada = true;
        }
        if (coll.gameObject.tag == "Spawn")

        {
            criou = true;
            tocou = true;
            // Respawning relights the lamp, undoing a dim from a player touch.
            playerApagou = false;
            acendeu = true;
        }
    }
    IEnumerator criarPoste()
    {
        float x = Random.Range(1499f, 1551f);
        posicao = new Vector3(x,-63, -1);
        yield return new WaitForSeconds(0.3f);
        RiggidPoste.MovePosition(posicao);
    }
}
