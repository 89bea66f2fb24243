/*
 * Builds a block terrain from summed Perlin-noise octaves and an animated water surface, taking
 * every block from two pools. GenTerrain walks rows along z, stacking full columns on the border
 * ring and, inside, only the faces between each cell and the previous one. A second pass along x
 * fills the steps the first one skipped. Inner cells below nadmorski_Nivo are flagged in
 * staviVodu, which NapraviVodu reads each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class StvoriBlokove : MonoBehaviour
{
    /// <summary>
    /// NapraviVodu puts water on inner cells whose flag is false, which after GenTerrain means
    /// cells lower than nadmorski_Nivo.
    /// </summary>
    private bool[,] staviVodu;

    public float skala = 50f;                 // perlin skala
    public float offset = 0.02f;              // perlin od tog puta
    public int dimenzija = 50;
    public int seed = 1;
    /// <summary>
    /// IzracunajVisinu sums this many noise layers, multiplying the sampling step by OctOffset and
    /// the height range by OctSkala for each later layer.
    /// </summary>
    public int Octaves = 1;
    public float OctOffset = 2f;
    public float OctSkala = .5f;
    /// <summary>
    /// OdrediBoju checks these thresholds from sneg down, so the bands only separate when sneg &gt;
    /// stena &gt; trava.
    /// </summary>
    public int sneg   = 100;
    public int stena  = 75;
    public int trava  = 50;
    /// <summary>
    /// Added to terrain block heights only; water positions ignore it.
    /// </summary>
    public int nivo;
    public int nadmorski_Nivo; // Okej ignorujte prefix nmn

    // race
    public bool changes;
    public bool crtajVodu = true;
    public bool randomizeSeed;
    public BazenZaBlokove BlokPool;
    public BazenZaVodu BlokPool2;

    // UI
    Text count;
    Slider slider;
    Image Background;
    Image Fill;

    float ukupno;
    float inkrement;

    /// <summary>
    /// Finds UI elements by object name; a missing name makes Find return null and GetComponent
    /// throw.
    /// </summary>
    private void Awake()
    {
        count = GameObject.Find("Count").GetComponent<Text>();
        slider = GameObject.Find("Slider").GetComponent<Slider>();
        Background = GameObject.Find("BG").GetComponent<Image>();
        Fill = GameObject.Find("F").GetComponent<Image>();

        // Allocated early so FixedUpdate can read it before the first regeneration; later
        // dimenzija changes reach it only when Update recreates it.
        staviVodu = new bool[dimenzija, dimenzija];
    }
    private void Start()
    {
        GenTerrain();
    }

    /// <summary>
    /// Water is returned before being laid out again, since BazenZaVodu.UzmiBlok only dequeues and
    /// the queue would run empty and throw.
    /// </summary>
    private void FixedUpdate()
    {
        if(crtajVodu)
        {
            VratiVodu();
            NapraviVodu();
        }
    }
    private void Update()
    {
        if(Input.GetKeyDown("c"))
        {
            changes = true;
        }
        // Holding v keeps water off, and because FixedUpdate then stops returning it, the last
        // surface stays visible until the next regeneration.
        if(Input.GetKey("v"))
        {
            crtajVodu = false;
        }
        // Clearing the flag first makes each request rebuild once; recreating staviVodu here is
        // how a size from UzmiDimIzUI takes effect.
        if (changes)
        {
            changes = !changes;
            staviVodu = new bool[dimenzija, dimenzija]; 
            BlokPool.VratiSve(); // ove linije su brine za ogromne frame razlike
            BlokPool2.VratiSve();
            GenTerrain();
        }
    }
    public void GenTerrain()
    {
        Color boja = new Color(0, 0, 0);
        if(randomizeSeed)
             seed = Random.Range(0, 99999);    // svaki put promeni random seed 0 da dim

        Material TerrainMaterial;

        int visina = 0;

        // Sea level follows the grass threshold on every generation.
        nadmorski_Nivo = trava;
        // Height of the cell visited just before; since j=0 is always border, each interior cell
        // compares with its neighbor at j-1.
        int visina_prev_objekta = 0;
        
        // Kreiraj Teren
        for (int i = 0; i < dimenzija; i++)
        {
            for (int j = 0; j < dimenzija; j++)
            {
                visina = IzracunajVisinu(i, j);                             // nadji visinu
                
                //                                                    Voda Ispod Blokova
                if (crtajVodu && visina < nadmorski_Nivo)
                {
                    // Only border cells get stacked underwater blocks: nadmorski_Nivo 50 and
                    // height 45 give blocks at y 50 down to 46.
                    if (i == 0 || i == dimenzija - 1 || j == 0 || j == dimenzija - 1)
                    {
                        for (int l_i = nadmorski_Nivo; l_i > visina; l_i--)
                        {
                            GameObject blok2 = BlokPool.UzmiBlok();                                 // iz bazena uzima blok
                            blok2.GetComponent<MeshRenderer>().material.color = new Color(0, 0, (l_i * 2) / 255f, .03f);        // stavi boju ispod nadmorskog nivoa
                            blok2.GetComponent<Transform>().position = new Vector3(i, l_i, j);      // stavi blok na poziciju
                        }
                    }
                }

                // Border cells get a full column from visina+nivo down to nivo+1: height 3 with
                // nivo 0 gives y 3, 2, 1, and height 0 gives none.
                if (i == 0 || i == dimenzija - 1 || j == 0 || j == dimenzija - 1)
                {
                    for(int k = 0; k < visina; k++)
                    {
                        GameObject blok = BlokPool.UzmiBlok();                                                  // iz bazena uzima blok
                        TerrainMaterial = blok.GetComponent<MeshRenderer>().material;                           // nadji mesh renderer i njegove akcije
                        blok.GetComponent<Transform>().position = new Vector3(i, visina + nivo - k, j);         // stavi visinu blokovima
                        boja = OdrediBoju(visina + nivo -k);
                        TerrainMaterial.color = boja;                                                           // stavi boju na mesh
                    }
                }
                else
                {
                    staviVodu[i, j] = true; // moze se staviti voda tu

                    // Rising from 4 to 7 places y 4 through 7 in this column.
                    if (visina > visina_prev_objekta)
                    {
                        for (int iLev = visina_prev_objekta; iLev <= visina; iLev++)
                        {
                            GameObject blok = BlokPool.UzmiBlok();                                              // iz bazena uzima blok
                            TerrainMaterial = blok.GetComponent<MeshRenderer>().material;                       // nadji mesh renderer i njegove akcije
                            blok.GetComponent<Transform>().position = new Vector3(i, iLev + nivo, j);           // stavi visinu blokovima
                            boja = OdrediBoju(iLev + nivo);
                            TerrainMaterial.color = boja;                                                       // stavi boju na mesh
                        }
                    }
                    else if(visina == visina_prev_objekta)
                    {
                        GameObject blok = BlokPool.UzmiBlok();                                             // iz bazena uzima blok
                        TerrainMaterial = blok.GetComponent<MeshRenderer>().material;                      // nadji mesh renderer i njegove akcije
                        blok.GetComponent<Transform>().position = new Vector3(i, visina + nivo, j);        // stavi visinu blokovima
                        boja = OdrediBoju(visina + nivo);
                        TerrainMaterial.color = boja;                                                      // stavi boju na mesh
                    }
                    else
                    {
                        // Falling from 7 to 4 places y 4, 5 and 6 in the previous column at j-1.
                        for (int iPrev = visina; iPrev < visina_prev_objekta; iPrev++)
                        {
                            GameObject blok = BlokPool.UzmiBlok();                                          // iz bazena uzima blok
                            TerrainMaterial = blok.GetComponent<MeshRenderer>().material;                   // nadji mesh renderer i njegove akcije
                            blok.GetComponent<Transform>().position = new Vector3(i, iPrev + nivo, j - 1);  // stavi visinu blokovima
                            boja = OdrediBoju(iPrev + nivo);
                            TerrainMaterial.color = boja;                                                   // stavi boju na mesh
                        }
                    }

                }
                // Cleared whatever branch ran, so NapraviVodu covers every inner cell under sea
                // level.
                if(visina < nadmorski_Nivo)
                {
                    staviVodu[i, j] = false; // ne moze se staviti voda tu
                }

                visina_prev_objekta = visina;
            }
        }
         
        // Napravi ZID
        visina_prev_objekta = 0;
        // Compares each cell with the one at i-1 in interior rows; i stops at dimenzija-2, and i
        // == 0 only seeds the previous height.
        for (int j = 1; j < dimenzija - 1; j++)
        {
            for (int i = 0; i < dimenzija - 1; i++)
            {
                visina = IzracunajVisinu(i, j);                                     // nadji visinu
                
                // Prva vrsta
                if (i == 0)
                {
                    visina_prev_objekta = visina;
                }
                else if (visina > visina_prev_objekta)
                {
                    for (int iPrime = visina_prev_objekta; iPrime <= visina; iPrime++)
                    {
                        GameObject blok = BlokPool.UzmiBlok();                                                            // iz bazena uzima blok
                        TerrainMaterial = blok.GetComponent<MeshRenderer>().material;                                     // nadji mesh renderer i njegove akcije
                        blok.GetComponent<Transform>().position = new Vector3(i, iPrime + nivo, j);                       // stavi visinu blokovima
                        boja = OdrediBoju(iPrime + nivo);
                        TerrainMaterial.color = boja;                                                                     // stavi boju na mesh
                    }
                }
                else if (visina == visina_prev_objekta)
                {
                    GameObject blok = BlokPool.UzmiBlok();                                                             // iz bazena uzima blok
                    TerrainMaterial = blok.GetComponent<MeshRenderer>().material;                                      // nadji mesh renderer i njegove akcije
                    blok.GetComponent<Transform>().position = new Vector3(i, visina + nivo, j);                        // stavi visinu blokovima
                    boja = OdrediBoju(visina + nivo);
                    TerrainMaterial.color = boja;                                                                      // stavi boju na mesh
                }
                else if (visina_prev_objekta > visina)
                {
                    for (int iPrime = visina; iPrime < visina_prev_objekta; iPrime++)
                    {
                        GameObject blok = BlokPool.UzmiBlok();                                                                  // iz bazena uzima blok
                        TerrainMaterial = blok.GetComponent<MeshRenderer>().material;                                           // nadji mesh renderer i njegove akcije
                        // Falling steps go into the higher column at i-1, as in the first pass.
                        blok.GetComponent<Transform>().position = new Vector3(i - 1, iPrime + nivo, j);                         // stavi visinu blokovima
                        boja = OdrediBoju(iPrime + nivo);
                        TerrainMaterial.color = boja;                                                                           // stavi boju na mesh
                    }
                }
                
                visina_prev_objekta = visina;
            }
        }
    }

    /// <summary>
    /// Mutates offset and skala per octave and restores them, so every call starts from the same
    /// settings; skala 50, OctSkala .5 and two octaves give at most about 50 + 25.
    /// </summary>
    private int IzracunajVisinu(int i, int j) // racuna visinu svakog bloka
    {
        float T = 0f;
        float Off = offset;
        float S = skala;
        // Pravi Perlin noise
        for (int o = 0; o < Octaves; o++)
        {
            T += Mathf.RoundToInt(Mathf.PerlinNoise(i * offset + seed, j * offset + seed) * skala);
            offset *= OctOffset;
            skala *= OctSkala;
        }
        skala = S;
        offset = Off;

        return (int)T;
    }

    /// <summary>
    /// Blends a band's two colors by how far the height lies into it: trava 50, stena 75 and height
    /// 60 give t 0.4 from brown to green; Color.Lerp clamps t to 0..1.
    /// </summary>
    Color OdrediBoju(int visina)
    {
        if (visina > sneg)
            return Color.Lerp(new Color(40f / 255f, 40f / 255f, 40f / 255f, 1), new Color(1, 1, 1, 1), (1f / (skala - sneg)) * (visina - sneg));         // mount everest
        else if (visina > stena)
            return Color.Lerp(new Color(0f, 1f, 0f, 1f), new Color(40f / 255f, 40f / 255f, 40f / 255f, 1), (1f / (sneg - stena)) * (visina - stena));   // trava
        else if (visina > trava)
            return Color.Lerp(new Color(100f / 255f, 60f / 255f, 0f, 1f), new Color(0, 1, 0, 1), (1f / (stena - trava)) * (visina - trava));            // zemlja
        else
            return Color.Lerp(new Color(0f, 0f, 0f, 1f), new Color(100f / 255f, 60f / 255f, 0f, 1f), (1f / trava) * visina);                            // zid
    }
    /// <summary>
    /// int.Parse throws on empty or non-numeric text; the scale applies at the next regeneration.
    /// </summary>
    public void UzmiSkaluIzUI()
    {
        skala = int.Parse(GameObject.Find("SkalaInput").GetComponent<InputField>().text);
    }
    public void UzmiDimIzUI()
    {
        dimenzija = int.Parse(GameObject.Find("DimenzijaInput").GetComponent<InputField>().text);
    }
    public void ToggleVoda()
    {
        crtajVodu = !crtajVodu;
    }
    /// <summary>
    /// Toggles rather than sets, so two calls before the next Update cancel out.
    /// </summary>
    public void Generisi()
    {
        changes = !changes;
    }
    /// <summary>
    /// Uses the array's own lengths, so it stays in bounds if dimenzija changed before
    /// regeneration; each block's height and blue come from noise shifted by time since level load.
    /// </summary>
    public void NapraviVodu()
    {
        for (int i = 1; i < staviVodu.GetLength(0) - 1; i++) // proveri unury vracaj false vec true
        {
            for (int j = 1; j < staviVodu.GetLength(1) - 1; j++)
            {
                if (!staviVodu[i,j])
                {
                    float V = Mathf.PerlinNoise(i * 0.1f + Time.timeSinceLevelLoad, j * 0.1f + Time.timeSinceLevelLoad);
                    GameObject blok2 = BlokPool2.UzmiBlok();
                    blok2.GetComponent<MeshRenderer>().material.color = new Color(0, 0, V, .03f);
                    blok2.GetComponent<Transform>().position = new Vector3(i, nadmorski_Nivo + V, j);
                }
            }
        }
    }

    /// <summary>
    /// Tag search finds only active objects, so blocks already queued and hidden are not queued
    /// twice.
    /// </summary>
    public void VratiVodu()
    {
        BlokPool2.VratiSve();
    }
}
