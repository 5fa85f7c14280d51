// The start: builds the scene, runs its first frame, then plays the game from typed commands, one a
// line, printing a status line after each. The optional argument is the seed for Random.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Scena scena = new Scena();
        scena.Fotogrammi(1);
        Console.WriteLine(scena.Stato());
        string riga;
        while (!Application.quitRequested && (riga = Console.ReadLine()) != null)
        {
            string[] parti = riga.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string comando = parti.Length > 0 ? parti[0] : "";
            string valore = parti.Length > 1 ? parti[1] : "";
            if ((comando == "frames" || comando == "hold") && int.TryParse(valore, out int n))
            {
                scena.Fotogrammi(n, comando == "hold");
            }
            else if (comando == "key" && Enum.TryParse(valore, out KeyCode tasto))
            {
                scena.Tasto(tasto);
            }
            else if (comando == "click")
            {
                if (!scena.Tocca(valore))
                {
                    Console.WriteLine(valore + " is not on screen");
                }
            }
            else
            {
                Console.WriteLine("commands: frames N, hold N, key Escape, click NAME");
                continue;
            }
            Console.WriteLine(scena.Stato());
        }
    }
}
