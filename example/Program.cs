/*
 * Loads the scene named by the first argument, or prints the scene names and returns 1 when there
 * is none. It then runs each line of standard input as a command until input ends; a failing
 * command prints its exception and the loop goes on.
 */
using System;
using System.Globalization;

// Pokrece scenu imenovanu prvim argumentom i izvrsava komande sa standardnog ulaza, jednu po liniji.
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length == 0)
        {
            Console.WriteLine("Scena: GenerisiTeren, StvoriBlokove, CreateTerrain ili CreateTerrain2");
            return 1;
        }
        Scena.Ucitaj(args[0]);

        string linija;
        while ((linija = Console.ReadLine()) != null)
        {
            try
            {
                Komande.Izvrsi(linija, Console.Out);
            }
            catch (Exception e)
            {
                // Reflection calls wrap whatever the invoked code throws, so the inner exception
                // is printed when there is one.
                Console.WriteLine(e.InnerException ?? e);
            }
        }
        return 0;
    }
}
