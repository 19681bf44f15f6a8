/*
 * Runs the player of a side-scroller: each frame it checks the ground, advances a
 * minutes-and-seconds clock, holds a fixed horizontal speed and allows up to two mouse-click
 * jumps. Trigger contacts take lives or count touched lamp posts. At zero lives, time freezes and
 * the game-over screen replaces Game, and a later Update restores lives, counters, positions and
 * the scroll speeds of the linked spawner scripts. Pontuacao reads the lamp count and the clock
 * fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    private Transform Trans;
    private Rigidbody2D Riggid;
    private Animator Animme;
    public GameObject Game;
    public GameObject TelaGameOver;
    public Transform validaChao;
    public float raioValidaChao;
    public LayerMask Chaolayer;
    public SpawnBackground azul;
    public SpawnPoste[] verde;
    public SpawnObstaculos[] vermelho;
    public SpawnChao amarelo;

    public float forcaDoPulo;
    private bool estouNoChao;
    private bool toqueiNaLampada;

    private float axis;
    public float velocidadePlayer;
    private bool playerAndando;

    public float tempoJogoBasePlayer;
    public float nLampadasTocadas;
    public float vida;
    public float corrigePontuacao;

    public bool estaVivo = true;

    public float GameSegundos;
    public float GameTempoSegundos;
    public float GameMinutos;
    public float tempoPlayerVida;

    public float puloDuplo = 2f;
    private bool podeMover = true;
    public SpawnPoste[] nPostes;

    private GameObject bueiro;
    private GameObject posInicial;
    void Start()
    {
        Riggid = GetComponent<Rigidbody2D>();
        Trans = GetComponent<Transform>();
        Animme = GetComponent<Animator>();
        // Both tagged objects must be in the scene when Start runs, because the reset after game
        // over moves bueiro and reads the position of posInicial.
        bueiro = GameObject.FindWithTag("BueiroAssasino");
        posInicial = GameObject.FindWithTag("PoscicaoInicial");
    }
    public bool tocouLampada;
    void Update()
    {
        // This runs only on an Update call after game over, because the block below clears
        // estaVivo after this check has already been made; every speed goes back to 1, the value
        // the scroller scripts start with.
        if (vida <= 0 && !estaVivo)
        {
            vida = 3;
            estaVivo = true;
            Time.timeScale = 1;
            tempoJogoBasePlayer = 0;
            nLampadasTocadas = 0;
            GameMinutos = 0;
            GameSegundos= 0;
            bueiro.transform.position = new Vector3(1799, -63, -1);
            transform.position = posInicial.transform.position;
            azul.velocidadeFundo = 1f;
            verde[0].velocidadePoste = 1f;
            verde[1].velocidadePoste = 1f;
            verde[2].velocidadePoste = 1f;
            verde[3].velocidadePoste = 1f;
            vermelho[0].velocidadeObjetos = 1f;
            vermelho[1].velocidadeObjetos = 1f;
            vermelho[2].velocidadeObjetos = 1f;
            vermelho[3].velocidadeObjetos = 1f;
            vermelho[4].velocidadeObjetos = 1f;
            amarelo.scrollSpeedv = 1f;
        }
        if(estaVivo)
        {
            if (vida <= 0)
            {
                // With timeScale at 0, Time.deltaTime is 0 and Time.time stops advancing, which
                // halts the scrollers and physics until the reset sets it back to 1.
                Time.timeScale = 0;
                estaVivo = false;
                Game.SetActive(false);
                TelaGameOver.SetActive(true);
            }

            // OverlapCircle returns a collider or null, and the implicit conversion is true only
            // when some collider on Chaolayer lies within raioValidaChao of validaChao.
            estouNoChao = Physics2D.OverlapCircle(validaChao.position, raioValidaChao, Chaolayer);

            axis = velocidadePlayer * Time.deltaTime;
            playerAndando = Mathf.Abs(axis) > 0;

            if (playerAndando == true)
            {
                tempoJogoBasePlayer = (velocidadePlayer + Time.time + tempoJogoBasePlayer) / 2;
                // The clock counts game time: GameTempoSegundos holds the part of a second.
                if(GameTempoSegundos + Time.deltaTime >= 1)
                {
                    // The overflow is carried instead of zeroed: 0.98 plus a 0.05 frame leaves
                    // 0.03 and adds one second.
                    GameTempoSegundos += Time.deltaTime - 1;
                    GameSegundos++;
                    if(GameSegundos >= 60)
                    {  
                        GameMinutos++;
                        GameSegundos = 0;               
                    }
                }
                else
                {
                    GameTempoSegundos += Time.deltaTime;
                }
                AnimationsPlayer();
                VelocidadeDoPlayer();
            }

            // A click spends a jump even in the air, so two clicks give a double jump. A single
            // jump leaves 1, which landing keeps, and the refill below happens only on the ground
            // on a frame with no click, once the count is 0.
            if (Input.GetMouseButtonDown(0) && puloDuplo > 0)
            {
                Riggid.AddForce(Trans.up * forcaDoPulo);
                puloDuplo -= 1;
            }
            else if (estouNoChao && puloDuplo <= 0)
            {
                // Landing refills both jumps, as the field starts at 2.
                puloDuplo = 2;
            }
        }
    }
    private void VelocidadeDoPlayer()
    {
        Riggid.velocity = new Vector2(velocidadePlayer, Riggid.velocity.y);
    }
    private void AnimationsPlayer()
    {
        Animme.SetBool("Walk", estouNoChao && playerAndando);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Dano")
        {
            vida -= 1;
        }

        // Reads exactly four posts from nPostes; only the post that was touched adds a lamp.
        for (int i = 0; i < 4; i++)
        {
            if (other.gameObject != nPostes[i].gameObject) continue;
            // All four PostesLuz values take identical branches, so the post's enum value does not
            // change the score.
            if (nPostes[i].ToqueLampada == SpawnPoste.PostesLuz.Poste1)
            {
                // Starting from 0, the counter reaches 1 at once and is cleared again, so each
                // touch adds one to nLampadasTocadas; Pontuacao shows half of that total.
                corrigePontuacao++;
                if (corrigePontuacao >= 1)
                {
                    nLampadasTocadas++;
                    tocouLampada = true;
                    corrigePontuacao = 0;
                }
            }
            else if (nPostes[i].ToqueLampada == SpawnPoste.PostesLuz.Poste2)
            {
                corrigePontuacao++;
                if (corrigePontuacao >= 1)
                {
                    nLampadasTocadas++;
                    tocouLampada = true;
                    corrigePontuacao = 0;
                }
            }
            else if (nPostes[i].ToqueLampada == SpawnPoste.PostesLuz.Poste3)
            {
                corrigePontuacao++;
                if (corrigePontuacao >= 1)
                {
                    nLampadasTocadas++;
                    tocouLampada = true;
                    corrigePontuacao = 0;
                }
            }
            else if (nPostes[i].ToqueLampada == SpawnPoste.PostesLuz.Poste4)
            {
                corrigePontuacao++;
                if (corrigePontuacao >= 1)
                {
                    nLampadasTocadas++;
                    tocouLampada = true;
                    corrigePontuacao = 0;
                }
            }
        }
        if (other.tag == "BueiroAssasino")
        {
            // With the 3 lives the reset restores, this ends the run on the next Update.
            vida -= 3;
        }
        if (other.tag == "Finish")
        {
            vida -= 3;
        }
    }
}
