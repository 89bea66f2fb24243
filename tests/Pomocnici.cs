/*
 * Helpers shared by both test classes. Izvrsi feeds command strings to Komande and returns what
 * they wrote. The other helpers find blocks by tag, group them into columns by truncated x and z,
 * and recompute the heights and colours the scripts are expected to produce.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Scena i zamena za Unity su staticne: testovi idu jedan po jedan.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Pomocnici
{
    /// <summary>
    /// All commands share one writer, so the result holds every command's output in order.
    /// </summary>
    public static string Izvrsi(params string[] komande)
    {
        StringWriter izlaz = new StringWriter();
        foreach (string komanda in komande)
        {
            Komande.Izvrsi(komanda, izlaz);
        }
        return izlaz.ToString();
    }

    public static GameObject[] Blokovi(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    public static (int, int) Kolona(GameObject blok)
    {
        return ((int)blok.transform.position.x, (int)blok.transform.position.z);
    }

    // Najvisi blok svake kolone.
    public static Dictionary<(int, int), float> Vrhovi(IEnumerable<GameObject> blokovi)
    {
        // Blocks with the same truncated x and z form one column, whose value is the highest y
        // among them.
        return blokovi.GroupBy(Kolona).ToDictionary(g => g.Key, g => g.Max(b => b.transform.position.y));
    }

    // Visina kolone po pravilu skripti: zbir oktava Perlinovog suma, svaka skalirana i pomerena.
    public static int Visina(int i, int j, int seed, float skala, int oktave = 1, float oktPomeraj = 2f, float oktSkala = .5f)
    {
        float visina = 0f, pomeraj = .02f;
        for (int k = 0; k < oktave; k++)
        {
            // Each octave is rounded on its own before being added. With the defaults, the steps
            // are 0.02, 0.04 and 0.08 and the scales 150, 75 and 37.5.
            visina += Mathf.RoundToInt(Mathf.PerlinNoise(i * pomeraj + seed, j * pomeraj + seed) * skala);
            pomeraj *= oktPomeraj;
            skala *= oktSkala;
        }
        return (int)visina;
    }

    // Pojasevi visina: zemlja do 50, trava do 75, stena do 100, pa sneg do skale.
    public static Color Boja(float y, float skala)
    {
        Color sneg = new Color(1f, 1f, 1f, 1f), stena = new Color(40f / 255f, 40f / 255f, 40f / 255f, 1f);
        Color trava = new Color(0f, 1f, 0f, 1f), zemlja = new Color(100f / 255f, 60f / 255f, 0f, 1f);
        if (y > 100) return Color.Lerp(stena, sneg, (y - 100) / (skala - 100));
        if (y > 75) return Color.Lerp(trava, stena, (y - 75) / 25f);
        // y 62.5 gives (62.5 − 50) / 25 = 0.5, halfway from earth to grass.
        if (y > 50) return Color.Lerp(zemlja, trava, (y - 50) / 25f);
        return Color.Lerp(Color.black, zemlja, y / 50f);
    }

    public static void IstaBoja(Color ocekivana, Color boja)
    {
        // Alpha is not compared: the red, green and blue differences must add up to less than
        // 0.001.
        Assert.True(Math.Abs(ocekivana.r - boja.r) + Math.Abs(ocekivana.g - boja.g) + Math.Abs(ocekivana.b - boja.b) < 1e-3, ocekivana + " != " + boja);
    }
}
