/*
 * Loads the StvoriBlokove, CreateTerrain and CreateTerrain2 scenes, plays frames through Izvrsi
 * and compares the blocks found by tag with Visina and Boja. Some tests read script fields such as
 * seed directly from the components.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pomocnici;

public class ScriptyTestovi
{
    [Fact]
    public void StvoriBlokovePraviTerenIzPoljaIVoduIzBazena()
    {
        Scena.Ucitaj("StvoriBlokove");
        Izvrsi("frames 1");
        var voda = Blokovi("Voda").ToDictionary(Kolona, b => b.transform.position.y);
        // Wet columns are the interior ones, 1 to 48 on each axis, whose height at seed 1 and
        // scale 50 is below 50. The scene must have water on exactly those columns.
        var mokre = Enumerable.Range(1, 48).SelectMany(i => Enumerable.Range(1, 48).Select(j => (i, j))).Where(k => Visina(k.i, k.j, 1, 50f) < 50);
        Assert.Equal(mokre.OrderBy(k => k), voda.Keys.OrderBy(k => k));
        // A new dimension without a new generation keeps the same wet columns, while the water
        // goes on moving.
        Izvrsi("set DimenzijaInput.text 60", "call StvoriBlokove.UzmiDimIzUI", "frames 1");
        Assert.Equal(mokre.OrderBy(k => k), Blokovi("Voda").Select(Kolona).OrderBy(k => k));
        Assert.Contains(Blokovi("Voda"), b => b.transform.position.y != voda[Kolona(b)]);

        // c regenerates at scale 150 and dimension 20. The checks below show that holding v for
        // one frame stops the water, and that ToggleVoda starts it again.
        Izvrsi("set SkalaInput.text 150", "call StvoriBlokove.UzmiSkaluIzUI", "set DimenzijaInput.text 20", "call StvoriBlokove.UzmiDimIzUI",
            "keys c", "frames 1", "keys v", "frames 1", "keys");
        GameObject[] teren = Blokovi("Teren").Where(b => b.GetComponent<MeshRenderer>().material.color.a == 1f).ToArray();
        // Top heights are checked only where x is a multiple of 19, which is 0 and 19 on a 20-wide
        // terrain.
        Assert.All(Vrhovi(teren.Where(b => Kolona(b).Item1 % 19 == 0)), v => Assert.Equal(Visina(v.Key.Item1, v.Key.Item2, 1, 150f), v.Value));
        Assert.All(teren, b => IstaBoja(Boja(b.transform.position.y, 150f), b.GetComponent<MeshRenderer>().material.color));

        voda = Blokovi("Voda").ToDictionary(Kolona, b => b.transform.position.y);
        Izvrsi("frames 1");
        Assert.All(Blokovi("Voda"), b => Assert.Equal(voda[Kolona(b)], b.transform.position.y));
        Izvrsi("call StvoriBlokove.ToggleVoda", "frames 1");
        Assert.Contains(Blokovi("Voda"), b => b.transform.position.y != voda[Kolona(b)]);

        StvoriBlokove stvoriBlokove = GameObject.Find("StvoriBlokove").GetComponent<StvoriBlokove>();
        // With randomizeSeed on, pressing c must pick a new seed only once, even while c stays
        // held.
        Izvrsi("set StvoriBlokove.randomizeSeed true", "keys c", "frames 1");
        int seed = stvoriBlokove.seed;
        Izvrsi("frames 1", "keys");   // drzan taster generise samo jednom
        Assert.Equal(seed, stvoriBlokove.seed);
    }

    [Fact]
    public void CreateTerrainPraviNoviTerenNaPromenu()
    {
        Scena.Ucitaj("CreateTerrain");
        GameObject[] prvi = Blokovi("Block");
        CreateTerrainJe(GameObject.Find("CreateTerrain").GetComponent<CreateTerrain>().seed, prvi);

        // Setting changes rebuilds the terrain in a single frame, and by the end of it no old
        // block may be left in the engine.
        Izvrsi("set CreateTerrain.changes true", "frames 1");
        GameObject[] drugi = Blokovi("Block");
        CreateTerrainJe(GameObject.Find("CreateTerrain").GetComponent<CreateTerrain>().seed, drugi);
        Assert.Empty(prvi.Intersect(Engine.Objects));
    }

    private static void CreateTerrainJe(int seed, GameObject[] blokovi)
    {
        var vrhovi = Vrhovi(blokovi);
        // 2500 blocks in 2500 columns means exactly one block per column of the 50 by 50 grid.
        Assert.Equal(2500, blokovi.Length);
        Assert.Equal(2500, vrhovi.Count);
        Assert.All(vrhovi, v => Assert.Equal(Visina(v.Key.Item1, v.Key.Item2, seed, 50f), v.Value));
    }

    [Fact]
    public void BlokoviSeSkrivajuAKameraIhPokazuje()
    {
        Scena.Ucitaj("CreateTerrain");
        Izvrsi("frames 1");
        Assert.All(Blokovi("Block"), b => Assert.False(b.GetComponent<MeshRenderer>().enabled));

        GameObject blok = Blokovi("Block").First(b => Kolona(b) == (10, 10));
        // Placing the camera at column (10, 10), at that block's height, must show that block and
        // only that one.
        Izvrsi(FormattableString.Invariant($"set Kamera.position 10,{blok.transform.position.y},10"), "frames 1");
        Assert.Equal(new[] { blok }, Blokovi("Block").Where(b => b.GetComponent<MeshRenderer>().enabled));
    }

    [Fact]
    public void KockaMesaBojePoLerpVal()
    {
        Scena.Ucitaj("CreateTerrain");
        Izvrsi("set Kocka.lerpVal 0.25", "frames 1");
        // The expected colour lies a quarter of the way from red (1, 0, 0) to blue (0, 0, 1): red
        // 0.75 and blue 0.25.
        Assert.Equal(new Color(.75f, 0f, .25f, 1f), GameObject.Find("Kocka").GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void CreateTerrain2UzimaBlokoveIzBazena()
    {
        Scena.Ucitaj("CreateTerrain2");
        Vector3 spawn = GameObject.Find("SpawnBlocks").transform.position;
        CreateTerrain2 teren = GameObject.Find("CreateTerrain2").GetComponent<CreateTerrain2>();
        Izvrsi("frames 3");
        // After three frames, three pool blocks still wait at the spawn point, and all the others
        // must form the terrain.
        Assert.Equal(3, Blokovi("Blok").Count(b => b.transform.position.Equals(spawn)));
        CreateTerrainJe(teren.seed, Blokovi("Blok").Where(b => !b.transform.position.Equals(spawn)).ToArray());

        Izvrsi("set CreateTerrain2.changes true", "frames 1");
        // After a rebuild a column may hold more than one block, so the expected height only has
        // to be among them.
        var kolone = Blokovi("Blok").Where(b => !b.transform.position.Equals(spawn)).ToLookup(Kolona, b => b.transform.position.y);
        Assert.Equal(2500, kolone.Count);
        Assert.All(kolone, k => Assert.Contains(Visina(k.Key.Item1, k.Key.Item2, teren.seed, 50f), k));

        TextWriter konzola = Console.Out;
        StringWriter upozorenja = new StringWriter();
        // Output is captured because Debug.LogWarning writes to the console in this stub; an
        // unknown tag must give null and this warning.
        Console.SetOut(upozorenja);
        Assert.Null(wObjectPool.Instanca.SpawnIzBazena("Kamen", spawn, Quaternion.identity));
        Console.SetOut(konzola);
        Assert.Contains("Bazen sa tagom Kamen ne postoji.", upozorenja.ToString());
    }
}
