/*
 * Each frame copies the lamp count and game clock from a Player into UI texts, showing seconds
 * alone until the first minute has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pontuacao : MonoBehaviour
{
	public Text Tempo;
	public Text metros;
	public Text Luzes;
	public SpawnPoste[] ponto;
	public Player tempoeLuzes;
	public float minutosJogo;
	public float segundosJogo;
	public float LuzesTotal;

	void Start()
    {
		
	}

	void Update()
    {
		// Mathf.Round sends halves to the even number: 5 lamps give 2, 7 give 4.
		LuzesTotal = Mathf.Round(tempoeLuzes.nLampadasTocadas / 2);
		minutosJogo = tempoeLuzes.GameMinutos;
		segundosJogo = tempoeLuzes.GameSegundos;
		Luzes.text = "People: " + LuzesTotal;
		if (minutosJogo == 0)
		{
			Tempo.text = "Clock: " + segundosJogo.ToString("0") + "s";
		}
		else
		{
			
			Tempo.text = "Clock: " + minutosJogo.ToString("##") + ":" + segundosJogo.ToString("0");
		}
		
	}
}
