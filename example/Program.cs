// Starts the game: builds the scene, then plays one command a line from standard input and prints the state.
using System;

var cena = new Cena();
for (string linha; (linha = Console.ReadLine()) != null;)
    Console.WriteLine(cena.Play(linha) ? cena.Estado() : Cena.Comandos);
