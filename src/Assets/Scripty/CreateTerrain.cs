using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a dimenzija x dimenzija grid of BuildingBlock clones, one per cell, placed at Perlin
/// height and colored by height.
/// </summary>
public class CreateTerrain : MonoBehaviour
{
    public float skala = 50f;                 // perlin skala
    public float offset = 0.02f;              // perlin od puta
    public int dimenzija = 50;                
    int prev_dim = 50;

    // Boja
    public int R = 255; // rgb => 0-255
    public int seed;    // nasumicnocna grupisanost
    public int nivo;
    public bool changes;
    public int G; // rgb => 0-255
    public GameObject BuildingBlock;
    public GameObject[,] blokovi;
    public List<GameObject> gameObjects;

    public int frejmovi;

    private void Start()
    {
        GenTerrain();
    }

    void Update()
    {
        if(changes)
        {
            // Resetting the flag first means one rebuild per request.
            changes = !changes;
            UnistiTeren(prev_dim); // Unitstitenje terena zbog lepsee optimizacije
            GenTerrain();
        }
    }
    private void GenTerrain() // generisi teren
    {
        Color boja = new Color(0, 0, 0);
        // Random.Range with ints excludes the upper bound, so the seed is 0..99998 and each
        // rebuild differs.
        seed = Random.Range(0, 99999);    // svaki put promeni random seed 0 da dim
        blokovi = new GameObject[dimenzija, dimenzija]; // inicijalizuj dim kvadrata

        Material TerrainMaterial;

        int visina = 0;

        // Napravi Teren
        for (int i = 0; i < dimenzija; i++)
        {
            for (int j = 0; j < dimenzija; j++)
            {
                blokovi[i, j] = Instantiate(BuildingBlock); // napravi Blokove
                gameObjects.Add(blokovi[i, j]);             // dodaj u game objects listu
            }
        }
        
        // Kreiraj Teren
        for(int i = 0; i < dimenzija; i++) 
        {
            for (int j = 0; j < dimenzija; j++)
            {
                GameObject blok = blokovi[i, j];                            // nadji blokove
                TerrainMaterial = blok.GetComponent<MeshRenderer>().material;               // nadji mesh renderer i njegove akcije
                visina = IzracunajVisinu(i, j);                             // nadji visinu
                blok.GetComponent<Transform>().position = new Vector3(i, visina + nivo, j); // stavi visinu blokovima
                boja = OdrediBoju(visina + nivo);                                                
                TerrainMaterial.color = boja;                               // stavi boju na mesh
            }
        }    
    }

    private int IzracunajVisinu(int i, int j) // racuna visinu svakog bloka
    {
        // PerlinNoise is roughly 0..1, so height is about 0..skala. For example, noise 0.5 with
        // skala 50 gives 25.
        return Mathf.RoundToInt(Mathf.PerlinNoise(i * offset + seed, j * offset +seed) * skala);
    }

    private void UnistiTeren(int prev_dim)
    {
        for (int i = 0; i < gameObjects.Count; i++) // za svaki game object u listi gameobjecta
        {
            Destroy(gameObjects[i]);                // unisti taj game object
        }

        // Emptied after Destroy so the list holds only the next build's blocks.
        gameObjects.Clear();
        prev_dim = dimenzija; // azuriraj dim da ne bi samo nastavljao da brise sve blokove
    }

    Color OdrediBoju(int visina)
    {

        // Example: R 255 and height 10 give 255 - 40 = 215, which is about 0.84. Clamp keeps the
        // result in 0..255.
        float R_f = Mathf.Clamp(R - (visina * 4), 0, 255) / 255f; // clamp vrednost izmedju odabranih vrednosti
        float G_f = Mathf.Clamp(G + (visina * 4), 0, 255) / 255f; // racunamo unazad visina 4 je slucajno odabrana
        float B_f = 0f;

        return new Color(R_f, B_f, G_f); //vracanje boje
    }
}
