/*
 * Builds a block terrain from summed Perlin noise octaves and colours each block by its height,
 * taking every block from pools instead of creating new objects. IzracunajVisinu supplies the
 * heights and OdrediBoju the colours. Both build routines make two passes over the grid: the first
 * walks along z and places tops, borders and z-facing walls, and the second walks along x and
 * fills x-facing walls. The slow routine is a coroutine that first counts blocks with
 * IzbrojSveBlokove for a progress bar, then pauses after each cell. Cells below sea level are
 * marked in staviVodu, which FixedUpdate reads to redraw an animated water surface every physics
 * step, while UI callbacks copy input fields into the parameters and Update rebuilds on request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GenerisiTeren : MonoBehaviour
{
    /// <summary>
    /// Pause in seconds that the slow build waits after each grid cell; the inspector slider limits
    /// it to 0 to 0.5.
    /// </summary>
    [Range(0f, 0.5f)]
    public float vremenskiPomeraj;
    /// <summary>
    /// Vertical offset added to the y of every terrain block, though not to water blocks.
    /// </summary>
    public int nivo;
    /// <summary>
    /// Sea level: cells whose height is below it are marked for surface water, and border cells
    /// under it get side-water columns reaching up to this y.
    /// </summary>
    public int nadmorskiNivo;
    /// <summary>
    /// Set by the p key or by Generisi; Update clears it and rebuilds the terrain in the same frame
    /// it sees it.
    /// </summary>
    public bool Promeni = false;

    /// <summary>
    /// Pools that supply terrain blocks, surface-water blocks and border side-water blocks; all
    /// three are emptied with VratiSve before a rebuild.
    /// </summary>
    public BazenZaBlokove BazenZaBlokove;
    public BazenZaBlokove BazenZaVodu;
    public BazenZaBlokove BazenZaBocnuVodu;

    private Text BrojUcitanihBlokova;
    private Slider TrakaZaUcitavanje;
    private int UkupnoBlokova;
    /// <summary>
    /// One flag per grid cell, set when that cell's height is below nadmorskiNivo; NapraviVodu
    /// places a water block over each set interior cell. Its size is fixed when allocated, so
    /// Update reallocates it with the current dimenzija before each rebuild.
    /// </summary>
    private bool[,] staviVodu;

    /// <summary>
    /// Amplitude of the first noise octave, so a single octave gives heights from 0 to about skala;
    /// OdrediBoju also treats it as the top of the snow gradient.
    /// </summary>
    public float skala = 150f;
    /// <summary>
    /// Step in noise space between neighbouring cells; smaller values sample the noise more closely
    /// and give smoother terrain.
    /// </summary>
    public float pomeraj = .02f;
    /// <summary>
    /// Grid side length in blocks, used for both x and z.
    /// </summary>
    public int dimenzija = 50;
    /// <summary>
    /// Added to both noise coordinates, which shifts the region of the noise field that is sampled.
    /// </summary>
    public int seed = 1;
    /// <summary>
    /// Octave count; each further octave multiplies pomeraj by OktPomeraj and skala by OktSkala.
    /// With the defaults 2 and .5, octave two samples at twice the frequency with half the
    /// amplitude.
    /// </summary>
    public int Oktave = 1;
    public float OktPomeraj = 2f;
    public float OktSkala = .5f;

    public Color snegBoja = new Color(1f, 1f, 1f, 1f);
    public Color stenaBoja = new Color(40f / 255f, 40f / 255f, 40f / 255f, 1f);
    public Color travaBoja = new Color(0f / 255f, 255f / 255f, 0f / 255f, 1f);
    public Color zemljaBoja = new Color(100f / 255f, 60f / 255f, 0f / 255f, 1f);

    /// <summary>
    /// Height thresholds for the colour bands; OdrediBoju checks them from the top down, so each
    /// band covers heights above its threshold up to the next one.
    /// </summary>
    public int sneg = 100;
    public int stena = 75;
    public int trava = 50;

    /// <summary>
    /// Material that receives the height-map texture built by GenerisiTexturu; the image object
    /// below displays it.
    /// </summary>
    public Material PerlinovSum;
    public GameObject PerlinovSumImage;

    /// <summary>
    /// Toggle whether water is drawn, whether the build runs all at once instead of in a coroutine,
    /// and whether each build picks a random seed.
    /// </summary>
    public bool CrtajVodu = true;
    public bool BrzoIscrtavanje = true;
    public bool SlucajanTeren = true;
    public GameObject TrakaZaUcitavanjeGO;

    private void Awake()
    {
        // UI objects are looked up by name; GameObject.Find returns null for a missing name, and
        // the GetComponent call on it then throws.
        BrojUcitanihBlokova = GameObject.Find("BrojUcitanihBlokova").GetComponent<Text>();
        TrakaZaUcitavanje = GameObject.Find("Traka").GetComponent<Slider>();
        TrakaZaUcitavanjeGO = GameObject.Find("TrakaZaUcitavanje");

        // Hidden until a slow build shows it through IzbrojSveBlokove.
        TrakaZaUcitavanjeGO.SetActive(false);

        // Inputs start filled with the inspector values so the UI matches the fields.
        GameObject.Find("SkalaUnos").GetComponent<InputField>().text = skala.ToString();
        GameObject.Find("PomerajUnos").GetComponent<InputField>().text = pomeraj.ToString();
        GameObject.Find("DimenzijaUnos").GetComponent<InputField>().text = dimenzija.ToString();
        GameObject.Find("SeedUnos").GetComponent<InputField>().text = seed.ToString();
        GameObject.Find("NivoUnos").GetComponent<InputField>().text = nivo.ToString();
        GameObject.Find("OktaveUnos").GetComponent<InputField>().text = Oktave.ToString();
        GameObject.Find("OktPomerajUnos").GetComponent<InputField>().text = OktPomeraj.ToString();
        GameObject.Find("OktSkalaUnos").GetComponent<InputField>().text = OktSkala.ToString();
        GameObject.Find("NadmorskiNivoUnos").GetComponent<InputField>().text = nadmorskiNivo.ToString();

        // Allocated with the starting dimenzija, before any build fills it.
        staviVodu = new bool[dimenzija, dimenzija];

        // Runs after the input field above was filled, so that field shows the inspector value
        // while generation uses trava as sea level.
        nadmorskiNivo = trava;
    }
    private void Start()
    {
        // In both branches the texture is made after the seed is chosen: the fast build picks it
        // immediately, and StartCoroutine runs the coroutine up to its first yield, which comes
        // after IzbrojSveBlokove has picked it. So the texture matches the terrain's seed.
        if (BrzoIscrtavanje)
        {
            StvoriTeren_brzo();
            GenerisiTexturu();
        }
        if (!BrzoIscrtavanje)
        {
            StartCoroutine(StvoriTeren_sporo());
            GenerisiTexturu();
        }

    }

    /// <summary>
    /// Every physics step returns all surface-water blocks and places them again, so the surface
    /// moves with time. With CrtajVodu off nothing is returned here, and the blocks from the last
    /// step wait for a rebuild in Update to return them.
    /// </summary>
    private void FixedUpdate()
    {
        if (CrtajVodu)
        {
            BazenZaVodu.VratiSve();
            NapraviVodu();
            
        }
    }
    
    private void Update()
    {
        // The p key and Generisi both go through Promeni, so every rebuild happens in this method.
        if (Input.GetKeyDown("p"))
        {
            Promeni = true;
        }
        if (Input.GetKeyDown("v"))
        {
            CrtajVodu = !CrtajVodu;
        }
        if (Promeni)
        {
            // Cleared first so each request triggers exactly one rebuild.
            Promeni = !Promeni;
            // The new array takes on a dimenzija changed from the UI and drops the old water
            // marks.
            staviVodu = new bool[dimenzija, dimenzija];

            // Returning all blocks first lets the pools reuse them for the new terrain.
            BazenZaBlokove.VratiSve();
            BazenZaBocnuVodu.VratiSve();
            BazenZaVodu.VratiSve();

            // Stops a slow build still in progress, which would otherwise keep taking blocks and
            // writing into the new staviVodu.
            StopAllCoroutines();

            if (BrzoIscrtavanje)
            {
                StvoriTeren_brzo();
                GenerisiTexturu();
            }
            if (!BrzoIscrtavanje)
            {
                StartCoroutine(StvoriTeren_sporo());
                GenerisiTexturu();
            }

        }
    }

    /// <summary>
    /// Places the same blocks as StvoriTeren_brzo but advances the progress bar per block and waits
    /// vremenskiPomeraj after each cell.
    /// </summary>
    IEnumerator StvoriTeren_sporo()
    {
        // Local copy keeps the loop bounds fixed if dimenzija is changed from the UI during the
        // build.
        int dimenzija = this.dimenzija;
        // Sets UkupnoBlokova for the bar's maximum; the call also shows the bar, picks a random
        // seed when SlucajanTeren is set and marks staviVodu.
        IzbrojSveBlokove();
        TrakaZaUcitavanje.value = 0;
        TrakaZaUcitavanje.maxValue = UkupnoBlokova;
        BrojUcitanihBlokova.text = "Broj Ucitanih Blokova" + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;

        Color boja = new Color(0, 0, 0);
        Material m;
        GameObject GO;

        // prethodnavisina holds the previous cell's height in walk order and carries over from the
        // end of one row to the start of the next, where the border branch ignores it.
        int visina = 0;
        int prethodnavisina = 0;                                 //Iscrtavanje terena: 
        for (int i = 0; i < dimenzija; i++)                                   //1. Spuštanje se iscrtava bez donjih blokova!
        {                                                                     // a) Ako je blok na granici, iscrtava se od najniže visine do visine terena!
            for (int j = 0; j < dimenzija; j++)                               // b) InAko je blok između granice prvo se iscrtava gornji sloj terena,a zatim se visi blok iscrtava od najniže
            {                                                                // visine do visine bloka,bez gornjeg sloja terena!
                visina = IzracunajVisinu(i, j);                                

                // A border cell under sea level gets a side-water column from y = nadmorskiNivo
                // down to visina+1, with no nivo offset. Example: sea level 50 and height 47 give
                // blocks at 50, 49 and 48 with blue 100/255, 98/255 and 96/255, so deeper water is
                // darker.
                if(CrtajVodu && visina < nadmorskiNivo)
                {
                    if(i == 0 || i == dimenzija-1 || j == 0 || j==dimenzija - 1)
                    {
                        for (int IndeksVode = nadmorskiNivo; IndeksVode > visina; IndeksVode--)
                        {
                            GameObject Voda2 = BazenZaBocnuVodu.UzmiBlok();
                            Voda2.GetComponent<MeshRenderer>().material.color = new Color(0f / 255f, 0f / 255f, (IndeksVode * 2f) / 255f, 0.03f);
                            Voda2.GetComponent<Transform>().position = new Vector3(i, IndeksVode, j);
                            Voda2.name = "Bocna Voda (" + i + ", " + IndeksVode + ", " + j + ")";

                            TrakaZaUcitavanje.value += 1;
                            BrojUcitanihBlokova.text = "Broj Ucitanih Blokova: " + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;
                        }
                    }
                }

                // The last column is a border, so the interior drop branch never runs there; this
                // fills the wall under the higher neighbour in column j-1. Example: previous 8,
                // current 5, nivo 0 places y 6 and 7 at j-1.
                if (j == dimenzija - 1 && prethodnavisina > visina)
                {
                    for (int IndeksVisineSpustanje = visina; IndeksVisineSpustanje < prethodnavisina - 1; IndeksVisineSpustanje++)                       //Za iscrtavanje gornjeg sloja terena koji fali zbog spuštanja.
                    {
                        GO = BazenZaBlokove.UzmiBlok();
                        m = GO.GetComponent<MeshRenderer>().material;

                        GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisineSpustanje + 1 + nivo, j - 1);
                        GO.name = "Teren (" + i + ", " + (IndeksVisineSpustanje + nivo) + ", " + (j - 1) + ")";
                        
                        boja = OdrediBoju(IndeksVisineSpustanje + nivo);
                        m.color = boja;
                    }
                    
                }

                // Border cells get a full column from visina+nivo down to nivo+1, which closes the
                // terrain's sides. Example: height 3 with nivo 0 gives y 3, 2 and 1.
                if (i == 0 || i == dimenzija - 1 || j == 0 || j == dimenzija - 1)
                {
                    for (int IndeksVisine = 0; IndeksVisine < visina; IndeksVisine++)
                    {
                        GO = BazenZaBlokove.UzmiBlok();
                        m = GO.GetComponent<MeshRenderer>().material;

                        GO.GetComponent<Transform>().position = new Vector3(i, visina + nivo - IndeksVisine, j);
                        boja = OdrediBoju(visina + nivo - IndeksVisine);
                        m.color = boja;
                        GO.name = "Bocni Teren (" + i + ", " + (visina + nivo - IndeksVisine) + ", " + j + ")";

                        TrakaZaUcitavanje.value += 1;
                        BrojUcitanihBlokova.text = "Broj Ucitanih Blokova: " + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;
                    }
                }
                else
                {
                    // Rise: blocks from prethodnavisina+1 up to visina in this column, which are
                    // the top plus the wall facing the lower neighbour. Example: 5 to 8 with nivo
                    // 0 places y 6, 7 and 8.
                    if (visina > prethodnavisina)                                     //Za iscrtavanje gornjeg sloja terena koji fali zbog povišenja.
                    {
                        for (int IndeksVisinePenjanje = prethodnavisina; IndeksVisinePenjanje < visina; IndeksVisinePenjanje++)
                        {
                            GO = BazenZaBlokove.UzmiBlok();
                            m = GO.GetComponent<MeshRenderer>().material;

                            GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisinePenjanje + 1 + nivo, j);
                            boja = OdrediBoju(IndeksVisinePenjanje + nivo);
                            m.color = boja;
                            GO.name = "Teren (" + i + ", " + (IndeksVisinePenjanje + 1 + nivo) + ", " + j + ")";

                            TrakaZaUcitavanje.value += 1;
                            BrojUcitanihBlokova.text = "Broj Ucitanih Blokova: " + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;
                        }
                    }
                    else
                    {
                        // Same height as the previous cell: only the top block is needed.
                        if (visina == prethodnavisina)
                        {
                            GO = BazenZaBlokove.UzmiBlok();
                            m = GO.GetComponent<MeshRenderer>().material;

                            GO.GetComponent<Transform>().position = new Vector3(i, visina + nivo, j);
                            boja = OdrediBoju(visina + nivo);
                            m.color = boja;
                            GO.name = "Teren (" + i + ", " + (visina + nivo) + ", " + j + ")";

                            TrakaZaUcitavanje.value += 1;
                            BrojUcitanihBlokova.text = "Broj Ucitanih Blokova: " + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;
                        }
                        else
                        {
                            // Drop: the first block is this cell's top at y = visina, and the rest
                            // fill the wall below the previous cell's top in column j-1. Example:
                            // 8 to 5 places y 5 at j, then y 6 and 7 at j-1.
                            for (int IndeksVisineSpustanje = visina; IndeksVisineSpustanje < prethodnavisina; IndeksVisineSpustanje++)   //Za ostali gornji sloj terena koji se iscrtava.
                            {
                                GO = BazenZaBlokove.UzmiBlok();
                                m = GO.GetComponent<MeshRenderer>().material;

                                if (IndeksVisineSpustanje == visina)
                                {
                                    GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisineSpustanje + nivo, j);
                                    GO.name = "Teren (" + i + ", " + (IndeksVisineSpustanje + nivo) + ", " + j + ")";
                                }
                                else
                                {
                                    GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisineSpustanje + nivo, j - 1);
                                    GO.name = "Teren (" + i + ", " + (IndeksVisineSpustanje + nivo) + ", " + (j - 1) + ")";
                                }

                                boja = OdrediBoju(IndeksVisineSpustanje+nivo);
                                m.color = boja;

                                TrakaZaUcitavanje.value += 1;
                                BrojUcitanihBlokova.text = "Broj Ucitanih Blokova: " + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;
                            }

                        }

                    }
                }

                // Marked whether or not CrtajVodu is set, so turning water on later still finds
                // these cells.
                if (visina < nadmorskiNivo)
                {
                    staviVodu[i, j] = true;
                }
                    
                prethodnavisina = visina;

                // The pause comes once per cell, not once per block.
                yield return new WaitForSeconds(vremenskiPomeraj);
            }
        }

        // Second pass: IzracunajVisinu(j, i) with positions (j, y, i) walks along x for each z and
        // fills the x-facing walls that the first pass leaves open, since that pass only compares
        // neighbours along z. Every top already exists, so both rise and drop stop one block below
        // the higher top.
        prethodnavisina = 0;

        for (int i = 0; i < dimenzija; i++)                                    
        {                                                                    
            for (int j = 0; j < dimenzija; j++)                              
            {
                visina = IzracunajVisinu(j, i);
                // The first cell of each line only seeds the previous height, and nothing is
                // placed for it.
                if(j == 0)
                {
                    prethodnavisina = visina;
                }
                else
                {
                    // Rise: y from prethodnavisina+1 to visina-1 in this column. Example: 5 to 8
                    // places y 6 and 7.
                    if (visina > prethodnavisina)                                     
                    {
                        for (int IndeksVisinePenjanje = prethodnavisina; IndeksVisinePenjanje < visina-1; IndeksVisinePenjanje++)
                        {
                            GO = BazenZaBlokove.UzmiBlok();
                            m = GO.GetComponent<MeshRenderer>().material;

                            GO.GetComponent<Transform>().position = new Vector3(j, IndeksVisinePenjanje + 1 + nivo, i);
                            boja = OdrediBoju(IndeksVisinePenjanje + 1 + nivo);
                            m.color = boja;
                            GO.name = "Teren (" + j + ", " + (IndeksVisinePenjanje + 1 + nivo) + ", " + i + ")";

                            TrakaZaUcitavanje.value += 1;
                            BrojUcitanihBlokova.text = "Broj Ucitanih Blokova: " + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;
                        }
                    }
                    else
                    {
                        // Drop: y from visina+1 to prethodnavisina-1 in column j-1, below the
                        // higher top. Example: 8 to 5 places y 6 and 7 at j-1.
                        if (prethodnavisina > visina)
                        {
                            for (int IndeksVisineSpustanje = visina; IndeksVisineSpustanje < prethodnavisina - 1; IndeksVisineSpustanje++)                       //Za iscrtavanje gornjeg sloja terena koji fali zbog spuštanja.
                            {
                                GO = BazenZaBlokove.UzmiBlok();
                                m = GO.GetComponent<MeshRenderer>().material;

                                GO.GetComponent<Transform>().position = new Vector3(j-1, IndeksVisineSpustanje + 1 + nivo, i);
                                boja = OdrediBoju(IndeksVisineSpustanje + nivo);
                                m.color = boja;
                                GO.name = "Teren (" + (j-1) + ", " + (IndeksVisineSpustanje + nivo) + ", " + i + ")";

                                TrakaZaUcitavanje.value += 1;
                                BrojUcitanihBlokova.text = "Broj Ucitanih Blokova: " + TrakaZaUcitavanje.value + "/" + UkupnoBlokova;
                            }

                        }
                    }
                }
                prethodnavisina = visina;
                yield return new WaitForSeconds(vremenskiPomeraj);
                
            }
        }
        // Keeps the finished bar on screen for 5 seconds before hiding it.
        yield return new WaitForSeconds(5f);
        TrakaZaUcitavanjeGO.SetActive(false);
    }

    /// <summary>
    /// Runs both passes within the calling frame, with no progress updates, and reads the dimenzija
    /// field directly.
    /// </summary>
    public void StvoriTeren_brzo()  //Brzo iscrtavanje.
    {
        TrakaZaUcitavanjeGO.SetActive(false);

        Color boja = new Color(0, 0, 0);

        // The random seed is written back to the seed input so the UI shows which terrain was
        // built.
        if (SlucajanTeren)
        {
            seed = (int)Random.Range(0f, 99999f);
            GameObject.Find("SeedUnos").GetComponent<InputField>().text = seed.ToString();
        }
        Material m;
        GameObject GO;

        int visina = 0;
        int prethodnavisina = 0;                                 //Iscrtavanje terena: 
        for (int i = 0; i < dimenzija; i++)                                   //1. Spuštanje se iscrtava bez donjih blokova!
        {                                                                     // a) Ako je blok na granici, iscrtava se od najniže visine do visine terena!
            for (int j = 0; j < dimenzija; j++)                               // b) InAko je blok između granice prvo se iscrtava gornji sloj terena,a zatim se visi blok iscrtava od najniže
            {                                                                 // visine do visine bloka,bez gornjeg sloja terena!
                visina = IzracunajVisinu(i, j);

                if (CrtajVodu && visina < nadmorskiNivo)
                {
                    if (i == 0 || i == dimenzija - 1 || j == 0 || j == dimenzija - 1)
                    {
                        for (int IndeksVode = nadmorskiNivo; IndeksVode > visina; IndeksVode--)
                        {
                            GameObject Voda2 = BazenZaBocnuVodu.UzmiBlok();
                            Voda2.GetComponent<MeshRenderer>().material.color = new Color(0f / 255f, 0f / 255f, (IndeksVode * 2f) / 255f, 0.03f);
                            Voda2.GetComponent<Transform>().position = new Vector3(i, IndeksVode, j);
                            Voda2.name = "Bocna Voda (" + i + ", " + IndeksVode + ", " + j + ")";

                        }
                    }
                }

                // Same last-column wall fill as in the slow build.
                if (j == dimenzija - 1 && prethodnavisina > visina)
                {
                    for (int IndeksVisineSpustanje = visina; IndeksVisineSpustanje < prethodnavisina - 1; IndeksVisineSpustanje++)                       //Za iscrtavanje gornjeg sloja terena koji fali zbog spuštanja.
                    {
                        GO = BazenZaBlokove.UzmiBlok();
                        m = GO.GetComponent<MeshRenderer>().material;

                        GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisineSpustanje + 1 + nivo, j - 1);
                        GO.name = "Teren (" + i + ", " + (IndeksVisineSpustanje + nivo) + ", " + (j - 1) + ")";
                        boja = OdrediBoju(IndeksVisineSpustanje + nivo);
                        m.color = boja;
                    }

                }

                // Border columns, rises, equal heights and drops follow the same rules and
                // examples as in the slow build.
                if (i == 0 || i == dimenzija - 1 || j == 0 || j == dimenzija - 1)
                {
                    for (int IndeksVisine = 0; IndeksVisine < visina; IndeksVisine++)
                    {
                        GO = BazenZaBlokove.UzmiBlok();
                        m = GO.GetComponent<MeshRenderer>().material;
                        GO.GetComponent<Transform>().position = new Vector3(i, visina + nivo - IndeksVisine, j);

                        boja = OdrediBoju(visina + nivo - IndeksVisine);
                        m.color = boja;

                        GO.name = "Bocni Teren (" + i + ", " + (visina + nivo - IndeksVisine) + ", " + j + ")";
                    }
                }
                else
                {
                    if (visina > prethodnavisina)                                     //Za iscrtavanje gornjeg sloja terena koji fali zbog povišenja.
                    {
                        for (int IndeksVisinePenjanje = prethodnavisina; IndeksVisinePenjanje < visina; IndeksVisinePenjanje++)
                        {
                            GO = BazenZaBlokove.UzmiBlok();
                            m = GO.GetComponent<MeshRenderer>().material;
                            GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisinePenjanje + 1 + nivo, j);

                            boja = OdrediBoju(IndeksVisinePenjanje + nivo);
                            m.color = boja;

                            GO.name = "Teren (" + i + ", " + (IndeksVisinePenjanje + 1 + nivo) + ", " + j + ")";
                        }
                    }
                    else
                    {
                        if (visina == prethodnavisina)
                        {
                            GO = BazenZaBlokove.UzmiBlok();
                            m = GO.GetComponent<MeshRenderer>().material;
                            GO.GetComponent<Transform>().position = new Vector3(i, visina + nivo, j);

                            boja = OdrediBoju(visina + nivo);
                            m.color = boja;

                            GO.name = "Teren (" + i + ", " + (visina + nivo) + ", " + j + ")";
                        }
                        else
                        {
                            for (int IndeksVisineSpustanje = visina; IndeksVisineSpustanje < prethodnavisina; IndeksVisineSpustanje++)   //Za ostali gornji sloj terena koji se iscrtava.
                            {
                                GO = BazenZaBlokove.UzmiBlok();
                                m = GO.GetComponent<MeshRenderer>().material;

                                if (IndeksVisineSpustanje == visina)
                                {
                                    GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisineSpustanje + nivo, j);
                                    GO.name = "Teren (" + i + ", " + (IndeksVisineSpustanje + nivo) + ", " + j + ")";
                                }
                                else
                                {
                                    GO.GetComponent<Transform>().position = new Vector3(i, IndeksVisineSpustanje + nivo, j - 1);
                                    GO.name = "Teren (" + i + ", " + (IndeksVisineSpustanje + nivo) + ", " + (j - 1) + ")";
                                }

                                boja = OdrediBoju(IndeksVisineSpustanje + nivo);
                                m.color = boja;

                            }

                        }

                    }
                }

                if (visina < nadmorskiNivo)
                {
                    staviVodu[i, j] = true;
                }

                prethodnavisina = visina;
            }
        }

        // Second pass along x, with the same ranges as in the slow build.
        prethodnavisina = 0;

        for (int i = 0; i < dimenzija; i++)
        {
            for (int j = 0; j < dimenzija; j++)
            {
                visina = IzracunajVisinu(j, i);
                if (j == 0)
                {
                    prethodnavisina = visina;
                }
                else
                {
                    if (visina > prethodnavisina)
                    {
                        for (int IndeksVisinePenjanje = prethodnavisina; IndeksVisinePenjanje < visina-1; IndeksVisinePenjanje++)
                        {
                            GO = BazenZaBlokove.UzmiBlok();
                            m = GO.GetComponent<MeshRenderer>().material;

                            GO.GetComponent<Transform>().position = new Vector3(j, IndeksVisinePenjanje + 1 + nivo, i);
                            boja = OdrediBoju(IndeksVisinePenjanje + 1 + nivo);
                            m.color = boja;
                            GO.name = "Teren (" + j + ", " + (IndeksVisinePenjanje + 1 + nivo) + ", " + i + ")";
                        }
                    }
                    else
                    {
                        if (prethodnavisina > visina)
                        {
                            for (int IndeksVisineSpustanje = visina; IndeksVisineSpustanje < prethodnavisina - 1; IndeksVisineSpustanje++)
                            {
                                GO = BazenZaBlokove.UzmiBlok();
                                m = GO.GetComponent<MeshRenderer>().material;

                                GO.GetComponent<Transform>().position = new Vector3(j - 1, IndeksVisineSpustanje + 1 + nivo, i);
                                boja = OdrediBoju(IndeksVisineSpustanje + nivo);
                                m.color = boja;
                                GO.name = "Teren (" + (j - 1) + ", " + (IndeksVisineSpustanje + nivo) + ", " + i + ")";
                            }
                        }
                    }
                    prethodnavisina = visina;
                }
            }
        }
    }

    /// <summary>
    /// Adds one rounded Perlin sample per octave, scaling frequency and amplitude between octaves.
    /// Perlin noise is roughly 0 to 1, so octave k adds about 0 to skala·OktSkala^k. Example:
    /// samples 0.5 then 0.4 with skala 150 and OktSkala .5 give 75 + 30 = 105. skala and pomeraj
    /// are changed in place and restored at the end, so callers see their values unchanged.
    /// </summary>
    private int IzracunajVisinu(int i, int j)
    {
        float visina = 0f;
        float memSkala = skala;
        float memPomeraj = pomeraj;
        for (int k = 0; k < Oktave; k++)
        {
             // Each octave is rounded before summing, so the height is a whole number of blocks.
             visina += Mathf.RoundToInt(Mathf.PerlinNoise(i * pomeraj + seed, j * pomeraj + seed) * skala);
            pomeraj *= OktPomeraj;
            skala *= OktSkala;
        }
        skala = memSkala;
        pomeraj = memPomeraj;

        return (int)visina;
    }
    /// <summary>
    /// Blends the two colours of the band the height falls in, by how far the height lies above
    /// that band's lower threshold; Color.Lerp clamps t to 0..1, so heights above skala stay pure
    /// snow. Example with defaults: 60 gives t = (60-50)/25 = 0.4 between earth and grass, and 125
    /// gives (125-100)/(150-100) = 0.5 between rock and snow.
    /// </summary>
    private Color OdrediBoju(int visina)
    {
        if (visina > sneg)
        {
            return Color.Lerp(stenaBoja, snegBoja, (1f / (skala - sneg)) * (visina - sneg));
        }
        else
        {
            if (visina > stena)
            {
                return Color.Lerp(travaBoja, stenaBoja, (1f / (sneg - stena)) * (visina - stena));
            }
            else
            {
                if (visina > trava)
                {
                    return Color.Lerp(zemljaBoja, travaBoja, (1f / ((stena - trava))) * (visina - trava));
                }
                else
                {
                    // At or below trava the colour fades from black at height 0 to the earth
                    // colour at trava.
                    return Color.Lerp(Color.black, zemljaBoja, (1f / (trava)) * visina);
                }
            }
        }
    }



    /// <summary>
    /// Each of these callbacks reads its input field by name and parses it; int.Parse and
    /// float.Parse throw FormatException on text that is not a number. New values take effect at
    /// the next build.
    /// </summary>
    public void UzmiSkaluIzUI()
    {
        // skala is parsed as an integer even though the field is a float.
        skala = int.Parse(GameObject.Find("SkalaUnos").GetComponent<InputField>().text);
    }
    public void UzmiPomerajIzUI()
    {
        pomeraj = float.Parse(GameObject.Find("PomerajUnos").GetComponent<InputField>().text);
    }
    public void UzmiDimenzijaIzUI()
    {
        // The new size is used on the next rebuild, where Update reallocates staviVodu to match
        // it.
        dimenzija = int.Parse(GameObject.Find("DimenzijaUnos").GetComponent<InputField>().text);
    }
    public void UzmiSeedIzUI()
    {
        seed = int.Parse(GameObject.Find("SeedUnos").GetComponent<InputField>().text);
    }
    public void UzmiNivoIzUI()
    {
        nivo = int.Parse(GameObject.Find("NivoUnos").GetComponent<InputField>().text);
    }
    public void UzmiOktaveIzUI()
    {
        Oktave = int.Parse(GameObject.Find("OktaveUnos").GetComponent<InputField>().text);
    }
    public void UzmiOktPomerajIzUI()
    {
        OktPomeraj = float.Parse(GameObject.Find("OktPomerajUnos").GetComponent<InputField>().text);
    }
    public void UzmiOktSkalaIzUI()
    {
        OktSkala = float.Parse(GameObject.Find("OktSkalaUnos").GetComponent<InputField>().text);
    }
    public void UzmiNadmorskiNivoIzUI()
    {
        nadmorskiNivo = int.Parse(GameObject.Find("NadmorskiNivoUnos").GetComponent<InputField>().text);
    }
    public void ToggleCrtajVodu()
    {
        CrtajVodu = !CrtajVodu;
    }
    public void ToggleBrzoIscrtavanje()
    {
        BrzoIscrtavanje = !BrzoIscrtavanje;
    }

    /// <summary>
    /// A running slow build picks up the new pause at its next wait, because each wait reads the
    /// field afresh.
    /// </summary>
    public void UzmiVremenskiPomerajIzUI()
    {
        vremenskiPomeraj = GameObject.Find("VremenskiPomeraj").GetComponent<Slider>().value;
    }

    public void ToggleSlucajanTeren()
    {
        SlucajanTeren = !SlucajanTeren;
    }

    /// <summary>
    /// Toggles rather than sets, so two calls before the next Update cancel each other.
    /// </summary>
    public void Generisi()
    {
        Promeni = !Promeni;
    }


    /// <summary>
    /// Covers interior cells only, since border water is built as side columns during the build.
    /// For each marked cell, a is Perlin noise of the cell position shifted by time since level
    /// load, roughly 0 to 1. The block sits at y = nadmorskiNivo + a - 1, so the surface rises and
    /// falls within one block below sea level and the pattern drifts over time.
    /// </summary>
    public void NapraviVodu()
    {
        // GetLength keeps the loops inside the array even if dimenzija has changed since it was
        // allocated.
        for (int i = 1; i < staviVodu.GetLength(0) - 1; i ++)
        {
            for (int j = 1; j < staviVodu.GetLength(1) - 1; j++)
            {
                if (staviVodu[i, j])
                {
                    GameObject Voda = BazenZaVodu.UzmiBlok();
                    float a = Mathf.PerlinNoise((i * .1f)+Time.timeSinceLevelLoad, (j * .1f) + Time.timeSinceLevelLoad); 
                    Voda.GetComponent<MeshRenderer>().material.color = new Color(0f / 255f, 0f / 255f, (a-1), 0.03f);
                    Voda.GetComponent<Transform>().position = new Vector3(i, nadmorskiNivo + a-1, j);
                    Voda.name = "Voda (" + (i-1) + ", " + (nadmorskiNivo + a-1) + ", " + j + ")";
                }
            }
        }
    }
    /// <summary>
    /// One pixel per cell with grey value height/skala; with one octave that is about 0..1, e.g.
    /// 75/150 = 0.5 mid grey, while extra octaves can push values past 1.
    /// </summary>
    public void GenerisiTexturu()
    {
        Texture2D tex = new Texture2D(dimenzija, dimenzija);

        for (int i = 0; i < dimenzija; i++)
        {
            for (int j = 0; j < dimenzija; j++)
            {
                float color = IzracunajVisinu(i, j) / skala;
                Color c = new Color(color, color, color);
                tex.SetPixel(i, j, c);
            }
        }
        // Apply uploads the SetPixel changes; without it the texture would keep its initial
        // content.
        tex.Apply();
        PerlinovSum.mainTexture = tex;
        // Switching the image object off and on leaves it active once the material holds the new
        // texture.
        PerlinovSumImage.SetActive(false);
        PerlinovSumImage.SetActive(true);
    }

    /// <summary>
    /// Walks the grid in the same two passes and branch layout as the builds, adding to
    /// UkupnoBlokova instead of placing blocks; the slow build uses the total as the progress bar's
    /// maximum. It also shows the bar, picks the random seed and marks staviVodu, so the slow build
    /// calls it before placing anything.
    /// </summary>
    public void IzbrojSveBlokove()
    {
        TrakaZaUcitavanjeGO.SetActive(true);

        if (SlucajanTeren)
        {
            seed = (int)Random.Range(0f, 99999f);
            GameObject.Find("SeedUnos").GetComponent<InputField>().text = seed.ToString();
        }
        int visina=0;
        int prethodnavisina=0;
        // Reset so the count from an earlier build is not carried over.
        UkupnoBlokova = 0;

        for (int i=0;i<dimenzija;i++)
        {
            for(int j=0;j<dimenzija;j++)
            {
                visina = IzracunajVisinu(i, j);
                
                if(CrtajVodu && visina < nadmorskiNivo)
                {
                    if (i == 0 || i == dimenzija - 1 || j == 0 || j == dimenzija - 1)
                    {
                        for (int IndeksVode = nadmorskiNivo; IndeksVode > visina; IndeksVode--)
                        {
                            UkupnoBlokova++;
                        }
                    }
                }

                if (i == 0 || i == dimenzija - 1 || j == 0 || j == dimenzija - 1)      
                {                                                                   
                    for (int IndeksVisine = 0; IndeksVisine < visina; IndeksVisine++)
                    {
                        UkupnoBlokova++;
                    }
                }
                else
                {
                    if (visina > prethodnavisina)                                    
                    {
                        for (int IndeksVisinePenjanje = prethodnavisina; IndeksVisinePenjanje < visina; IndeksVisinePenjanje++)
                        {
                            UkupnoBlokova++;
                        }
                    }
                    else
                    {
                        if (visina == prethodnavisina)
                        {
                            UkupnoBlokova++;
                        }
                        else
                        {
                            // Both branches add one, so a drop counts prethodnavisina - visina
                            // blocks; for example 8 to 5 counts 3.
                            for (int IndeksVisineSpustanje = visina; IndeksVisineSpustanje < prethodnavisina; IndeksVisineSpustanje++)   
                            {
                                
                                if (IndeksVisineSpustanje == visina)
                                {
                                    UkupnoBlokova++;
                                }
                                else
                                {
                                    UkupnoBlokova++;
                                }

                            }

                        }

                    }
                }

                // Marks water cells here as well, so the marks exist from the start of a slow
                // build.
                if (visina < nadmorskiNivo)
                {
                    staviVodu[i, j] = true;
                }

                prethodnavisina = visina;
            }
        }

        prethodnavisina = 0;

        for (int i = 0; i < dimenzija; i++)            
        {                                              
            for (int j = 0; j < dimenzija; j++)       
            {
                visina = IzracunajVisinu(j, i);
                // As in the builds, the first cell of each x line only seeds the previous height.
                if (j == 0)
                {
                    prethodnavisina = visina;
                }
                else
                {
                    if (visina > prethodnavisina)
                    {
                        for (int IndeksVisinePenjanje = prethodnavisina; IndeksVisinePenjanje < visina - 1; IndeksVisinePenjanje++)
                        {
                            UkupnoBlokova++;
                        }
                    }
                    else
                    {
                        if (prethodnavisina > visina)
                        {
                            for (int IndeksVisineSpustanje = visina+1; IndeksVisineSpustanje < prethodnavisina - 1; IndeksVisineSpustanje++)
                            {
                                UkupnoBlokova++;
                            }
                        }
                    }
                    prethodnavisina = visina;
                }
            }
        }

    }


}
